/*
 * Shows shared shop text in a UI Text every frame from one static string, so any code can change
 * it through setShopMessage; passing "default" brings back the welcome text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMessageManager : MonoBehaviour {
	public static string shopMessage = "Hi.";
	private const string WELCOME_SHOP_MESSAGE = "Hi. If you buy item, you can start have item in inventory at the start. And You have an item when you respawn. (You have item when create a new character or next respawn.)";

	// Use this for initialization
	void Start () {
		setShopMessage (WELCOME_SHOP_MESSAGE);
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<Text> ().text = shopMessage;
	}

	public static void setShopMessage(string message){
		// The literal "default" works as a key and is never shown itself.
		if (message == "default") {
			shopMessage = WELCOME_SHOP_MESSAGE;	
		} else {
			shopMessage = message;
		}
	}

}
