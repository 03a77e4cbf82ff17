using UnityEngine;

public class ShopPopUpManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clicking leaves all state unchanged.
	/// </summary>
	public void OnClick(){
	}
}
