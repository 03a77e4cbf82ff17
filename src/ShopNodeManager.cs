using UnityEngine;

public class ShopNodeManager : MonoBehaviour {
	public int shopNodeID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Stores the value as given, with no range check.
	/// </summary>
	public void SetShopNodeID(int n){
		this.shopNodeID = n;
	}
}
