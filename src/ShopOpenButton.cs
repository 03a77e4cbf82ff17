/*
 * Sets up the shop and character screens when the scene starts, and switches between the shop and
 * the main menu. Start finds the canvases and character panels, hides the shop and creation
 * screens, then shows only the character panels whose saved unlock flag is set and loads saved
 * starter items into each character's inventory. Unlock flags go from PlayerPrefs into the static
 * charUnlock array, then into isUnlockChara, which sets panel visibility. Saved item names are
 * turned back into assets by exact string matching against the ItemData fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;

public class ShopOpenButton : MonoBehaviour {
	private GameObject inShopCanvas;
	private GameObject mainMenuCanvas;

	private GameObject createCharacterCanvas;
	/// <summary>
	/// Static, so all instances share the raw saved flags; index i holds the CHARA(i+1)UNLOCK
	/// value.
	/// </summary>
	public static int[] charUnlock = new int[5];//main
	/// <summary>
	/// These static panels are set in Start, so the last instance to start sets them for all.
	/// </summary>
	public static GameObject Chara1Panel;
	public static GameObject Chara2Panel;
	public static GameObject Chara3Panel;
	public static GameObject Chara4Panel;
	public static GameObject Chara5Panel;

	public GameObject Chara1;
	public GameObject Chara2;
	public GameObject Chara3;
	public GameObject Chara4;
	public GameObject Chara5;



	//Item Datas
	public ItemData pistol;
	public ItemData pistol_ammo;

	public ItemData bandage;
	public ItemData water_bottle;
	public ItemData frenchfries;

	public ItemData ak47;
	public ItemData cal_ammo;
	public ItemData magnum_ammo;
	public ItemData rifle_ammo;
	public ItemData shell_ammo;
	public ItemData axe;
	public ItemData barret;
	public ItemData flashlight;
	public ItemData granade;
	public ItemData hammer;
	public ItemData huntingshotgun;
	public ItemData m4a1;
	public ItemData machete;
	public ItemData magnum;
	public ItemData shotgun;
	public ItemData smg;
	public ItemData sniper;

	/// <summary>
	/// True only where the matching charUnlock value is exactly 1.
	/// </summary>
	private bool[] isUnlockChara = new bool[5];

	/// <summary>
	/// Starter slots below this index are never overwritten by saved items.
	/// </summary>
	private const int DEFAULT_ITEM_COUNT = 2;


	// Use this for initialization
	void Start () {
		// GameObject.Find skips inactive objects, so each canvas must be found before it is hidden
		// here.
		inShopCanvas = GameObject.Find ("InShopCanvas");
		inShopCanvas.SetActive (false);

		// Saves the second character's unlock flag as 1 on every start, so it always loads as
		// unlocked.
		PlayerPrefs.SetInt ("CHARA2UNLOCK", 1);//used in reality

		mainMenuCanvas = GameObject.Find ("MainMenuCanvas");

		Chara1Panel = GameObject.Find ("character1");
		Chara2Panel = GameObject.Find ("character2");
		Chara3Panel = GameObject.Find ("character3");
		Chara4Panel = GameObject.Find ("character4");
		Chara5Panel = GameObject.Find ("character5");

		createCharacterCanvas = GameObject.Find ("CreateCharacter");
		createCharacterCanvas.SetActive (false);

		// Must run after the panels are found, because it calls SetActive on them.
		updateCharaUnlockPanel ();
		// The coroutine runs up to its only yield, which is at its end, before StartCoroutine
		// returns, so all saved items are loaded during Start.
		StartCoroutine ("loadInventoryItems");

		TJPlacement inAppMessagePlacement = TJPlacement.CreatePlacement ("AppLaunch");

	}
	
	// Update is called once per frame
	void Update () {
	}


	public void OnClick(){
		// Each click swaps which of the shop and the main menu is showing; opening the shop also
		// resets its message to the welcome text.
		if (inShopCanvas.activeSelf == true) {
			inShopCanvas.SetActive (false);
			mainMenuCanvas.SetActive (true);
		} else {
			inShopCanvas.SetActive (true);
			ShopMessageManager.setShopMessage ("default");
			mainMenuCanvas.SetActive (false);
		}
	}

	public void updateCharaUnlockPanel(){
		// Reads the flags from PlayerPrefs again first, so a newly saved unlock shows on the next
		// call.
		loadCharaUnlockState ();
		if (isUnlockChara [0]) {
			Chara1Panel.SetActive (true);
		} else {
			Chara1Panel.SetActive (false);
		}
		if (isUnlockChara [1]) {
			Chara2Panel.SetActive (true);
		} else {
			Chara2Panel.SetActive (false);
		}
		if (isUnlockChara [2]) {
			Chara3Panel.SetActive (true);
		} else {
			Chara3Panel.SetActive (false);
		}
		if (isUnlockChara [3]) {
			Chara4Panel.SetActive (true);
		} else {
			Chara4Panel.SetActive (false);
		}
		if (isUnlockChara [4]) {
			Chara5Panel.SetActive (true);
		} else {
			Chara5Panel.SetActive (false);
		}		
	}

	public void loadCharaUnlockState(){
		charUnlock [0] = PlayerPrefs.GetInt ("CHARA1UNLOCK", 0);
		// Only the second character counts as unlocked when its key was never saved.
		charUnlock [1] = PlayerPrefs.GetInt ("CHARA2UNLOCK", 1);
		charUnlock [2] = PlayerPrefs.GetInt ("CHARA3UNLOCK", 0);
		charUnlock [3] = PlayerPrefs.GetInt ("CHARA4UNLOCK", 0);
		charUnlock [4] = PlayerPrefs.GetInt ("CHARA5UNLOCK", 0);

		for (int i = 0; i < 5; i++) {
			// Any stored value other than 1, such as 2 or -1, counts as locked.
			if (charUnlock [i] == 1) {
				isUnlockChara [i] = true;
			} else {
				isUnlockChara [i] = false;
			}
		}
	}

	//Load items on game start
	IEnumerator loadInventoryItems (){
		Debug.Log ("loadInventoryItems Coroutine");
		// Because the loops below stop before maxStarterItems-1, they read slots 2 to 13, which is
		// 12 slots per character.
		int maxStarterItems = 15;


		ItemData tmpItem;
		CharacterInventory tmpCharaInven;

		tmpCharaInven = Chara1.transform.GetComponent<CharacterInventory>();
		for(int i=DEFAULT_ITEM_COUNT; i<maxStarterItems-1; i++ ){
			Debug.Log ("LOAD CHARA1 i:" +i);
			// Each key is the character prefix plus the slot index, for example CHARA1_ITEMNAME5
			// for slot 5.
			tmpItem = getItemDataByName( PlayerPrefs.GetString("CHARA1_ITEMNAME" + i ));
			// An unknown or missing name gives null, and that slot keeps its current item and
			// count.
			if (tmpItem != null) {
				tmpCharaInven.StarterItems [i].item = tmpItem;
				// A saved name with no saved count gets a count of 0.
				tmpCharaInven.StarterItems [i].Num = PlayerPrefs.GetInt ("CHARA1_ITEMNUM" + i, 0);
			}
		}
		// The same load is repeated for each of the five characters; only the key prefix and the
		// inventory change.
		tmpCharaInven = Chara2.transform.GetComponent<CharacterInventory>();
		for (int i = DEFAULT_ITEM_COUNT; i<maxStarterItems-1; i++) {
			Debug.Log ("LOAD CHARA2 i:" +i);
			tmpItem = getItemDataByName (PlayerPrefs.GetString ("CHARA2_ITEMNAME" + i));
			if (tmpItem != null) {
				tmpCharaInven.StarterItems [i].item = tmpItem;
				tmpCharaInven.StarterItems [i].Num = PlayerPrefs.GetInt ("CHARA2_ITEMNUM" + i, 0);
			}
		}
		tmpCharaInven = Chara3.transform.GetComponent<CharacterInventory>();
		for(int i=DEFAULT_ITEM_COUNT; i<maxStarterItems-1; i++ ){
			tmpItem = getItemDataByName( PlayerPrefs.GetString("CHARA3_ITEMNAME" + i ));
			if (tmpItem != null) {
				tmpCharaInven.StarterItems [i].item = tmpItem;
				tmpCharaInven.StarterItems [i].Num = PlayerPrefs.GetInt ("CHARA3_ITEMNUM" + i, 0);
			}
		}
		tmpCharaInven = Chara4.transform.GetComponent<CharacterInventory>();
		for(int i=DEFAULT_ITEM_COUNT; i<maxStarterItems-1; i++ ){
			tmpItem = getItemDataByName( PlayerPrefs.GetString("CHARA4_ITEMNAME" + i ));
			if (tmpItem != null) {
				tmpCharaInven.StarterItems [i].item = tmpItem;
				tmpCharaInven.StarterItems [i].Num = PlayerPrefs.GetInt ("CHARA4_ITEMNUM" + i, 0);
			}
		}
		tmpCharaInven = Chara5.transform.GetComponent<CharacterInventory>();
		for(int i=DEFAULT_ITEM_COUNT; i<maxStarterItems-1; i++ ){

			tmpItem = getItemDataByName( PlayerPrefs.GetString("CHARA5_ITEMNAME" + i ));
			if (tmpItem != null) {
				tmpCharaInven.StarterItems [i].item = tmpItem;
				tmpCharaInven.StarterItems [i].Num = PlayerPrefs.GetInt ("CHARA5_ITEMNUM" + i, 0);
			}
		}
		yield return null;
	}

	//GetItemDataByName Only Shop Item
	//item == null -> return null

	private ItemData getItemDataByName(string itemName){
		// Compares the whole saved string, including the " (ItemData)" ending, against a fixed
		// list of shop items; any other string returns null.
		Debug.Log ("LOAD itemName:" + itemName);
		if (itemName == "Pistol_Drop (ItemData)") {
			return pistol;
		} else if (itemName == "PistolAmmo_Drop (ItemData)") {
			Debug.Log ("PISTOL AMMO check: " + itemName);
			return pistol_ammo;
		}else if (itemName == "Bandage_Drop (ItemData)") {
			return bandage;
		}else if (itemName == "WaterBottle_Drop (ItemData)") {
			return water_bottle;
		}else if (itemName == "FrenchFries_Drop (ItemData)") {
			return frenchfries;
		}else if (itemName == "MachineGun_Drop (ItemData)") {
			return ak47;
		}else if (itemName == "50CalAmmo_Drop (ItemData)") {
			return cal_ammo;
		}else if (itemName == "MagnumAmmo_Drop (ItemData)") {
			return magnum_ammo;
		}else if (itemName == "RifleAmmo_Drop (ItemData)") {
			return rifle_ammo;
		}else if (itemName == "ShellAmmo_Drop (ItemData)") {
			return shell_ammo;
		}else if (itemName == "Axe_Drop (ItemData)") {
			return axe;
		}else if (itemName == "Barrett_Drop (ItemData)") {
			return barret;
		}else if (itemName == "FlashLight_Drop (ItemData)") {
			return flashlight;
		}else if (itemName == "Granade_Drop (ItemData)") {
			return granade;
		}else if (itemName == "Hammer_Drop (ItemData)") {
			return hammer;
		}else if (itemName == "HuntingShotGun_Drop (ItemData)") {
			Debug.Log ("LOAD huntingShotGun");
			return huntingshotgun;
		}else if (itemName == "M4Gun_Drop (ItemData)") {
			return m4a1;
		}else if (itemName == "Machete_Drop (ItemData)") {
			return machete;
		}else if (itemName == "Magnum_Drop (ItemData)") {
			return magnum;
		}else if (itemName == "ShotGun_Drop (ItemData)") {
			return shotgun;
		}else if (itemName == "SMG_Drop (ItemData)") {
			return smg;
		}else if (itemName == "Sniper_Drop (ItemData)") {
			return sniper;
		}
		return null;
	}



}
