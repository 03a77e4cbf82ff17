using UnityEngine;

public class GooglePlayGamesManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () { 
		// The Play Games platform has to be activated before Social.localUser.Authenticate so that
		// the Social calls go to Google Play.
		GooglePlayGames.PlayGamesPlatform.Activate();

		Social.localUser.Authenticate ((bool success) => {
			Debug.Log("login: " + success);
			if(success){
				Debug.Log("sign in Ok");
			} else {
				Debug.Log("sign in error");
			}
		});
	}

	// Update is called once per frame
	void Update () {
	}
}
