using UnityEngine;

public class ShopLeaveButton : MonoBehaviour {
	private GameObject inShopCanvas;

	// Use this for initialization
	void Start () {
		// Find skips inactive objects, so this must run while InShopCanvas is still active.
		inShopCanvas = GameObject.Find ("InShopCanvas");
	}
	
	// Update is called once per frame
	void Update () {
	}


	public void OnClick(){
		inShopCanvas.SetActive (false);
	}

}
