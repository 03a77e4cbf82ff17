using UnityEngine;
using UnityEngine.UI;

public class ShopPopupMessage : MonoBehaviour {
	public static string shopPopUpMessage = string.Empty;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the static text every frame, so messages set elsewhere appear on the next frame.
		GetComponent<Text> ().text = shopPopUpMessage;
	}
}
