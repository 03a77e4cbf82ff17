using UnityEngine;

/// <summary>
/// Holds only empty lifecycle handlers, and buttonPickUp is never assigned here.
/// </summary>
public class ControllerDispManager : MonoBehaviour {

	private GameObject buttonPickUp;

	// Use this for initialization
	void Start () {
	}

	void OnEnable(){

	}

	void OnDisable(){

	}
}
