using UnityEngine;

/// <summary>
/// Plays the spend sound from this object's AudioSource.
/// </summary>
public class MenuSoundManager : MonoBehaviour {

	// **** Effect Sound ****
	public AudioClip seSpendMoney;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void playSoundSpendMoney () {
		audio.PlayOneShot(seSpendMoney);
	}
}
