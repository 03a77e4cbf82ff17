using UnityEngine;

/// <summary>
/// Copies the static debugText into this object's UI Text every frame.
/// </summary>
public class DebugTextManager : MonoBehaviour {
	
	public static string debugText = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		GetComponent<UnityEngine.UI.Text>().text = debugText;

	}
}
