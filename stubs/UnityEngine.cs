// Stand-in for the Unity engine API that src/ calls (Unity is not rebuilt here): objects in one
// hierarchy, OnEnable/OnDisable on SetActive and OnDisable/OnDestroy on Destroy, coroutines run at
// once, PlayerPrefs in a plain key=value file, a speaker that logs, and Social passed on to its
// active platform. The host (example/) runs Start, Update and OnApplicationQuit through SendMessage.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		// "Pistol_Drop (ItemData)", as Unity writes an object.
		public override string ToString () {
			return name + " (" + GetType ().FullName + ")";
		}

		// Copies the object, its children and their components, fields included.
		public static Object Instantiate (Object original, Transform parent) {
			GameObject copy = Copy ((GameObject)original, parent);
			copy.name += "(Clone)";
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent) {
			GameObject copy = new GameObject (original.name);
			copy.activeSelf = original.activeSelf;
			copy.transform.parent = parent;
			foreach (Component component in original.components.Where (c => !(c is Transform))) {
				Component clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			foreach (Transform child in original.transform.children) {
				Copy (child.gameObject, copy.transform);
			}
			return copy;
		}

		// OnDisable if it was active in the hierarchy, then OnDestroy, as Unity does; children too.
		// An object already destroyed is left alone.
		public static void Destroy (Object obj) {
			GameObject gameObject = (GameObject)obj;
			if (!GameObject.scene.Contains (gameObject)) {
				return;
			}
			if (gameObject.activeInHierarchy) {
				gameObject.SendMessage ("OnDisable");
			}
			gameObject.SendMessage ("OnDestroy");
			foreach (Transform child in gameObject.transform.children.ToArray ()) {
				Destroy (child.gameObject);
			}
			gameObject.transform.parent = null;
			GameObject.scene.Remove (gameObject);
		}

		// The objects active in the hierarchy, or the components of type T on them.
		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> found = new List<T> ();
			foreach (GameObject gameObject in GameObject.scene.Where (o => o.activeInHierarchy)) {
				found.AddRange (new Object[] { gameObject }.Concat (gameObject.components).OfType<T> ());
			}
			return found.ToArray ();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		// Only objects active in the hierarchy are found.
		public static GameObject Find (string name) {
			return scene.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive (bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy) {
				Broadcast (this, value ? "OnEnable" : "OnDisable");
			}
		}

		// Sends the message to this object and to its children that follow it into or out of the
		// hierarchy.
		static void Broadcast (GameObject gameObject, string methodName) {
			gameObject.SendMessage (methodName);
			foreach (Transform child in gameObject.transform.children.Where (c => c.gameObject.activeSelf)) {
				Broadcast (child.gameObject, methodName);
			}
		}

		// Calls the method on every MonoBehaviour of this object that has it.
		public void SendMessage (string methodName) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToArray ()) {
				MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) {
					method.Invoke (behaviour, null);
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		// Unity 4's shortcut to the AudioSource on the same object.
		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		// A path of child names such as "InShopCanvas/LoadingPanel"; inactive children are found too.
		public Transform Find (string path) {
			Transform found = this;
			foreach (string childName in path.Split ('/')) {
				found = found.children.FirstOrDefault (c => c.name == childName);
				if (found == null) {
					return null;
				}
			}
			return found;
		}
	}

	public class MonoBehaviour : Component {
		// Runs the named IEnumerator method of this behaviour at once, to its end.
		public void StartCoroutine (string methodName) {
			IEnumerator routine = (IEnumerator)GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null);
			while (routine.MoveNext ()) {
			}
		}
	}

	public class WaitForSeconds {
		public WaitForSeconds (float seconds) {
		}
	}

	// Standard error, so that standard output stays the screen.
	public static class Debug {
		public static void Log (object message) {
			System.Console.Error.WriteLine (message);
		}

		public static void LogWarning (object message) {
			System.Console.Error.WriteLine ("Warning: " + message);
		}
	}

	// Kept in PlayerPrefs.txt in the working directory, read on first use and written by Save.
	public static class PlayerPrefs {
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string> ();
					if (File.Exists (FILE)) {
						foreach (string line in File.ReadAllLines (FILE)) {
							prefs [line.Substring (0, line.IndexOf ('='))] = line.Substring (line.IndexOf ('=') + 1);
						}
					}
				}
				return prefs;
			}
		}

		public static int GetInt (string key, int defaultValue) {
			return Prefs.ContainsKey (key) ? int.Parse (Prefs [key]) : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Prefs [key] = value.ToString ();
		}

		public static string GetString (string key) {
			return Prefs.ContainsKey (key) ? Prefs [key] : string.Empty;
		}

		public static void SetString (string key, string value) {
			Prefs [key] = value;
		}

		public static void Save () {
			File.WriteAllLines (FILE, Prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll () {
			Prefs.Clear ();
		}
	}

	// A sound asset known by its name; the clip itself is a blank placeholder.
	public class AudioClip : Object {
	}

	// The speaker: it logs the clip's name.
	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) {
			Debug.Log ("Sound: " + clip.name);
		}
	}

	public static class Social {
		public static ISocialPlatform Active;

		public static ILocalUser localUser {
			get { return Active.localUser; }
		}

		public static void ReportScore (long score, string board, System.Action<bool> callback) {
			Active.ReportScore (score, board, callback);
		}

		public static void ReportProgress (string achievementID, double progress, System.Action<bool> callback) {
			Active.ReportProgress (achievementID, progress, callback);
		}

		public static void ShowLeaderboardUI () {
			Active.ShowLeaderboardUI ();
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, System.Action<bool> callback);
		void ReportProgress (string achievementID, double progress, System.Action<bool> callback);
		void ShowLeaderboardUI ();
	}

	public interface ILocalUser {
		void Authenticate (System.Action<bool> callback);
	}
}

namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = string.Empty;
	}
}
