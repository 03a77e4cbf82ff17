using UnityEngine;

/// <summary>
/// Opens the leaderboard UI, which needs the player signed in to Play Games.
/// </summary>
public class LeaderBoardButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () { 
	}

	// Update is called once per frame
	void Update () {
	}
	// LeaderBoard表示 Click時
	public void OpenLeaderBoard () { 
		Social.ShowLeaderboardUI();
	}
}
