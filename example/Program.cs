/*
 * Builds a whole game scene in memory, runs the scripts' lifecycle on it, and drives it from typed
 * commands, printing a text screen after each. The Scene constructor first destroys the active
 * objects of any earlier Scene. It then builds the canvases and the inactive prefabs and wires the
 * prefabs into the buttons by reflection. After that it sends OnEnable and runs one Frame. Command
 * does one click or activation, then a Frame, then returns Screen. Main loops over console lines
 * and ends with Quit, which sends OnApplicationQuit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity host's part: loads the scene that the scripts look up, runs their lifecycle and
/// turns typed commands into clicks.
/// </summary>
public class Scene {

	/// <summary>
	/// Returned in place of a screen for an unknown command and for a "buy" whose row number does
	/// not parse.
	/// </summary>
	const string COMMANDS = "Commands: shop, buy N, leave, coins, kill, expire, die, leaderboard, quit\n";

	// The ItemData fields of ShopOpenButton and BuyItemButton, and the item prefabs' names.
	static readonly string[,] ITEMS = {
		{ "pistol", "Pistol_Drop" }, { "pistol_ammo", "PistolAmmo_Drop" }, { "bandage", "Bandage_Drop" },
		{ "water_bottle", "WaterBottle_Drop" }, { "frenchfries", "FrenchFries_Drop" }, { "ak47", "MachineGun_Drop" },
		{ "cal_ammo", "50CalAmmo_Drop" }, { "magnum_ammo", "MagnumAmmo_Drop" }, { "rifle_ammo", "RifleAmmo_Drop" },
		{ "shell_ammo", "ShellAmmo_Drop" }, { "axe", "Axe_Drop" }, { "barret", "Barrett_Drop" },
		{ "flashlight", "FlashLight_Drop" }, { "granade", "Granade_Drop" }, { "hammer", "Hammer_Drop" },
		{ "huntingshotgun", "HuntingShotGun_Drop" }, { "m4a1", "M4Gun_Drop" }, { "machete", "Machete_Drop" },
		{ "magnum", "Magnum_Drop" }, { "shotgun", "ShotGun_Drop" }, { "smg", "SMG_Drop" }, { "sniper", "Sniper_Drop" },
	};
	/// <summary>
	/// Index i ties together CHARACTERS[i], the panel "character(i+1)" and the fields "Chara(i+1)";
	/// Screen prints them in this order.
	/// </summary>
	static readonly string[] CHARACTERS = { "Police", "Farmer", "Salary", "NooNew", "Doctor" };

	ShopOpenButton shopButton;
	ShopLeaveButton leaveButton;
	TapjoyAdManager freeCoinButton;
	LeaderBoardButton leaderBoardButton;
	/// <summary>
	/// The zombie and the dead panel sit inactive at the root, so their scripts run OnEnable or
	/// OnDisable only when a command toggles them.
	/// </summary>
	GameObject zombie;
	GameObject deadPanel;
	/// <summary>
	/// characters are prefabs under the inactive holder; panels are in the live scene, and Screen
	/// reports their activeSelf.
	/// </summary>
	GameObject[] characters = new GameObject[5];
	GameObject[] panels = new GameObject[5];
	/// <summary>
	/// Each object gets Start once per Scene, even if it is later deactivated and activated again.
	/// </summary>
	HashSet<GameObject> started = new HashSet<GameObject> ();

	/// <summary>
	/// Replaces the scene before, then OnEnable and the first frame for what is active.
	/// </summary>
	public Scene () {
		// FindObjectsOfType returns only objects active in the hierarchy, so only those get
		// OnDisable and OnDestroy here; name and type lookups then see just this scene.
		foreach (GameObject old in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			UnityEngine.Object.Destroy (old);
		}

		GameObject gameManager = Add ("GameManager", null);
		gameManager.AddComponent<GooglePlayGamesManager> ();
		GameObject popUp = Add ("PopUpPanel", Add ("PopUpPanelCanvas", gameManager));
		popUp.AddComponent<Text> ();
		popUp.AddComponent<ShopPopupMessage> ();

		GameObject shopCanvas = Add ("ShopCanvas", null);
		shopButton = Add ("ShopButton", shopCanvas).AddComponent<ShopOpenButton> ();
		GameObject inShopCanvas = Add ("InShopCanvas", shopCanvas);
		Add ("LoadingPanel", inShopCanvas);
		GameObject message = Add ("ShopMessage", inShopCanvas);
		message.AddComponent<Text> ();
		message.AddComponent<ShopMessageManager> ();
		ShopScrollController catalogue = Add ("ShopScroll", inShopCanvas).AddComponent<ShopScrollController> ();
		leaveButton = Add ("LeaveButton", inShopCanvas).AddComponent<ShopLeaveButton> ();
		freeCoinButton = Add ("GetFreeCoinButton", inShopCanvas).AddComponent<TapjoyAdManager> ();

		GameObject mainMenuCanvas = Add ("MainMenuCanvas", null);
		AddText<MoneyDisp> ("Money", mainMenuCanvas);
		AddText<scoreDisp> ("Score", mainMenuCanvas);
		AddText<hiScoreDisp> ("HiScore", mainMenuCanvas);
		AddText<DebugTextManager> ("DebugText", mainMenuCanvas);
		leaderBoardButton = Add ("LeaderBoardButton", mainMenuCanvas).AddComponent<LeaderBoardButton> ();

		GameObject createCharacter = Add ("CreateCharacter", null);
		for (int i = 0; i < 5; i++) {
			panels [i] = Add ("character" + (i + 1), createCharacter);
		}

		// Prefabs are assets, not in the scene: they stay under an inactive holder.
		GameObject assets = Add ("Assets", null);
		// Deactivated before any child is added, so the prefabs never get OnEnable, Start or
		// Update, and FindObjectsOfType skips them.
		assets.SetActive (false);
		GameObject node = Add ("ShopNode", assets);
		node.AddComponent<ShopNodeManager> ();
		node.AddComponent<Text> ();
		GameObject buyButton = Add ("BuyButton", node);
		buyButton.AddComponent<AudioSource> ();
		BuyItemButton buy = buyButton.AddComponent<BuyItemButton> ();
		buy.seSpendMoney = new AudioClip { name = "SpendMoney" };
		// Rows are copied from this node in ShopScrollController.Start, during the first Frame;
		// because Hand runs before that, each cloned BuyItemButton carries the references Hand
		// sets.
		catalogue.nodePrefab = node;
		for (int i = 0; i < 5; i++) {
			characters [i] = Add (CHARACTERS [i], assets);
			// All 15 slots start empty, since a default ItemSlot has a null item.
			characters [i].AddComponent<CharacterInventory> ().StarterItems = new ItemSlot[15];
			// GetField returns null for a missing public field, so a wrong name makes SetValue
			// throw a NullReferenceException.
			Hand ("Chara" + (i + 1), characters [i], buy);
		}
		for (int i = 0; i < ITEMS.GetLength (0); i++) {
			// Each row pairs a field name with a prefab, and the prefab's ItemData component is
			// handed to both buttons.
			Hand (ITEMS [i, 0], Add (ITEMS [i, 1], assets).AddComponent<ItemData> (), buy);
		}

		zombie = Add ("Zombie", null);
		zombie.SetActive (false);
		zombie.AddComponent<HumanCharacter> ();
		zombie.AddComponent<MoneyAdd> ();
		deadPanel = Add ("PlayerDeadPanel", null);
		deadPanel.SetActive (false);
		deadPanel.AddComponent<PlayerDeadPanel> ();

		// Creating a GameObject sends no OnEnable, so this sends it once to every active object.
		// The order is creation order, so parents come before their children.
		foreach (GameObject loaded in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			if (loaded.activeInHierarchy) {
				loaded.SendMessage ("OnEnable");
			}
		}
		Frame ();
	}

	static GameObject Add (string name, GameObject parent) {
		GameObject gameObject = new GameObject (name);
		// A null parent makes the object a root.
		gameObject.transform.parent = parent == null ? null : parent.transform;
		return gameObject;
	}

	static void AddText<T> (string name, GameObject parent) where T : MonoBehaviour, new() {
		GameObject gameObject = Add (name, parent);
		gameObject.AddComponent<Text> ();
		gameObject.AddComponent<T> ();
	}

	// Sets the field of that name on the shop button and on the buy button.
	void Hand (string field, object value, BuyItemButton buy) {
		typeof (ShopOpenButton).GetField (field).SetValue (shopButton, value);
		typeof (BuyItemButton).GetField (field).SetValue (buy, value);
	}

	/// <summary>
	/// Start for what became active (and for what those Starts activate), then Update for all
	/// that is active.
	/// </summary>
	void Frame () {
		// Passes repeat until one sends no Start, because a Start may create or activate objects
		// that also need Start this frame. For example, the rows that ShopScrollController.Start
		// instantiates are started in the second pass.
		bool starting = true;
		while (starting) {
			starting = false;
			foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
				if (gameObject.activeInHierarchy && started.Add (gameObject)) {
					gameObject.SendMessage ("Start");
					starting = true;
				}
			}
		}
		// Update runs only after every pending Start has run.
		foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			if (gameObject.activeInHierarchy) {
				gameObject.SendMessage ("Update");
			}
		}
	}

	/// <summary>
	/// Runs one typed command, then one frame, and gives the screen; anything unknown gives the
	/// list of commands.
	/// </summary>
	public string Command (string line) {
		string command = line.Split (' ') [0];
		int row;
		switch (command) {
		case "shop":
			shopButton.OnClick ();
			break;
		case "buy":
			// Substring(3) keeps " 12" from "buy 12", and int.TryParse accepts the leading space;
			// a bare "buy" leaves an empty string and fails.
			if (!int.TryParse (line.Substring (3), out row)) {
				return COMMANDS;
			}
			// Matches only active rows. If no active row has that ID, nothing is clicked, yet a
			// frame still runs and the screen is returned.
			foreach (ShopNodeManager node in UnityEngine.Object.FindObjectsOfType<ShopNodeManager> ()) {
				if (node.shopNodeID == row) {
					node.transform.Find ("BuyButton").GetComponent<BuyItemButton> ().OnClick ();
				}
			}
			break;
		case "leave":
			leaveButton.OnClick ();
			break;
		case "coins":
			freeCoinButton.startTapjoyAd ();
			break;
		case "kill":
		case "expire":
			// Both leave the zombie at HP 0; only the lifetime's end sets dieByLifeTime.
			zombie.GetComponent<HumanCharacter> ().HP = 0;
			zombie.GetComponent<HumanCharacter> ().dieByLifeTime = command == "expire";
			// Toggling the active state sends the zombie's scripts OnEnable and then OnDisable.
			zombie.SetActive (true);
			zombie.SetActive (false);
			break;
		case "die":
			// Deactivating first makes SetActive(true) always change activeInHierarchy, so
			// OnEnable fires even if the panel was left shown.
			deadPanel.SetActive (false);
			deadPanel.SetActive (true);
			break;
		case "leaderboard":
			leaderBoardButton.OpenLeaderBoard ();
			break;
		default:
			return COMMANDS;
		}
		// Objects that the command activated or created, such as an ad video object, get their
		// Start in this frame.
		Frame ();
		return Screen ();
	}

	/// <summary>
	/// Each active Text as "name: text", then each character's panel and filled starter slots.
	/// </summary>
	public string Screen () {
		StringBuilder screen = new StringBuilder ();
		// Only Texts under active objects are listed, so which canvas is open shows in which names
		// appear.
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ()) {
			screen.AppendLine (text.name + ": " + text.text);
		}
		for (int i = 0; i < 5; i++) {
			screen.Append (CHARACTERS [i] + (panels [i].activeSelf ? " (shown):" : " (hidden):"));
			foreach (ItemSlot slot in characters [i].GetComponent<CharacterInventory> ().StarterItems) {
				if (slot.item != null) {
					screen.Append (" " + slot.item.name + " x" + slot.Num);
				}
			}
			screen.AppendLine ();
		}
		return screen.ToString ();
	}

	/// <summary>
	/// Also sent to objects still active after earlier commands; a new Scene then reloads what the
	/// scripts saved.
	/// </summary>
	public void Quit () {
		foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			gameObject.SendMessage ("OnApplicationQuit");
		}
	}
}

public static class Program {

	public static void Main () {
		Scene scene = new Scene ();
		Console.Write (scene.Screen ());
		string line;
		// Input ends at end of stream or at "quit", and Quit runs in both cases.
		while ((line = Console.ReadLine ()) != null && line != "quit") {
			Console.WriteLine ("> " + line);
			Console.Write (scene.Command (line));
		}
		scene.Quit ();
	}
}
