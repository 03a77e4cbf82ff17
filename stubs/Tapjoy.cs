// Stand-in for the Tapjoy ad SDK (an ad service, not rebuilt here): connecting always works,
// requested content is ready at once, and a shown video plays in the next frame, when the host's
// frame loop starts the small behaviour that ShowContent adds, so after the Start of a script that
// subscribed in the frame the video was shown. There is no network and no reward server.
using UnityEngine;

namespace TapjoyUnity {

	public static class Tapjoy {
		public static bool IsConnected { get; private set; }

		public static event System.Action OnVideoStart;
		public static event System.Action<string> OnVideoError;
		public static event System.Action OnVideoComplete;

		public static void Connect () {
			IsConnected = true;
		}

		internal static void PlayVideo () {
			if (OnVideoStart != null) {
				OnVideoStart ();
			}
			if (OnVideoComplete != null) {
				OnVideoComplete ();
			}
		}
	}

	public class TJPlacement {
		public static event System.Action<TJPlacement> OnRequestSuccess;
		public static event System.Action<TJPlacement, string> OnRequestFailure;
		public static event System.Action<TJPlacement> OnContentReady;
		public static event System.Action<TJPlacement> OnContentShow;
		public static event System.Action<TJPlacement> OnContentDismiss;

		string placementName;
		bool contentReady;

		public static TJPlacement CreatePlacement (string placementName) {
			return new TJPlacement { placementName = placementName };
		}

		public void RequestContent () {
			contentReady = true;
			if (OnRequestSuccess != null) {
				OnRequestSuccess (this);
			}
			if (OnContentReady != null) {
				OnContentReady (this);
			}
		}

		public bool IsContentReady () {
			return contentReady;
		}

		public void ShowContent () {
			new GameObject ("Tapjoy " + placementName).AddComponent<Video> ().placement = this;
		}

		class Video : MonoBehaviour {
			public TJPlacement placement;

			void Start () {
				Debug.Log ("Tapjoy video: " + placement.placementName);
				if (OnContentShow != null) {
					OnContentShow (placement);
				}
				Tapjoy.PlayVideo ();
				if (OnContentDismiss != null) {
					OnContentDismiss (placement);
				}
				Destroy (gameObject);
			}
		}
	}
}
