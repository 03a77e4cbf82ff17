// Stand-in for the Google Play Games plug-in (a sign-in service, not rebuilt here): sign-in always
// succeeds, the leaderboards keep their best scores in memory, and the leaderboard UI prints them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

	// The platform is its own local user.
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		bool signedIn;
		Dictionary<string, long> bestScores = new Dictionary<string, long> ();

		public static void Activate () {
			Social.Active = new PlayGamesPlatform ();
		}

		public ILocalUser localUser {
			get { return this; }
		}

		public void Authenticate (System.Action<bool> callback) {
			signedIn = true;
			callback (true);
		}

		// Refused while signed out, as the service does.
		public void ReportScore (long score, string board, System.Action<bool> callback) {
			if (signedIn && (!bestScores.ContainsKey (board) || score > bestScores [board])) {
				bestScores [board] = score;
			}
			callback (signedIn);
		}

		public void ReportProgress (string achievementID, double progress, System.Action<bool> callback) {
			if (signedIn) {
				Debug.Log ("Achievement " + achievementID + ": " + progress + "%");
			}
			callback (signedIn);
		}

		public void ShowLeaderboardUI () {
			foreach (KeyValuePair<string, long> best in bestScores) {
				System.Console.WriteLine ("Leaderboard " + best.Key + ": " + best.Value);
			}
		}

		public void SignOut () {
			signedIn = false;
		}
	}
}
