/*
 * Handles a purchase click on one shop row and either unlocks a character, fills a free inventory
 * slot, or adds to a consumable stack. It finds the row through the parent's
 * ShopNodeManager.shopNodeID and reads it from the shared ShopScrollController.itemArray. Column 0
 * is the character name, 1 the item name, 3 the price and 4 the quantity. Checks run in a fixed
 * order: coins, then character unlock, then inventory state. Every outcome is reported only
 * through ShopMessageManager.shopMessage, and coins are taken by passing a negative amount to
 * MoneyDisp.addMoney. Unlock flags and inventory slots persist through PlayerPrefs.
 */
using UnityEngine;

public class BuyItemButton : MonoBehaviour {

	// Item Data Package
	private const string ALREADY_HAVE_MESSAGE			= "You already have that item.";
	private const string ALREADY_HAVE_MAX_MESSAGE		= "You already have max.";
	private const string THANKS_FOR_BUYING_MESSAGE		= "Thank you.";
	private const string NOT_ENOUGH_COIN_MESSAGE		= "You don't have enough Coins.";
	private const string UNLOCK_NEW_CHARACTER_MESSAGE	= "You unlock New Character!";
	private const string ALREADY_UNLOCK_CHARACTER_MESSAGE	= "You already unlock that Character.";
	private const string PLS_UNLOCK_FIRST_MESSAGE		= "You can not buy that item because you don't unlock Character.";
	
	// Item Slot setting
	private const int DEFAULT_ITEM_COUNT 				= 2;
	/// <summary>
	/// Cap on a consumable stack: a stack already at this value refuses the purchase, and a
	/// purchase that would pass it is clamped to it.
	/// </summary>
	private const int MAX_ITEM_COUNT 					= 9999;
	
	// **** Effect Sound ****
	public AudioClip seSpendMoney;

	// **Character Inventory
	public GameObject Chara1;
	/// <summary>
	/// With Chara1 above, these five objects carry the CharacterInventory of Police, Farmer,
	/// Salary, NooNew and Doctor in that order; getCharaInventoryByName and saveInventoryItems both
	/// depend on this order.
	/// </summary>
	public GameObject Chara2;
	public GameObject Chara3;
	public GameObject Chara4;
	public GameObject Chara5;

	// **** Item Database ****
	public ItemData pistol;
	/// <summary>
	/// Each ItemData field here is returned by getItemDataByName for exactly one shop item name.
	/// </summary>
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

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/*
	 * OnClick
	 */
	public void OnClick () {

		// 親のGameObjectを取得
		GameObject Parent=this.transform.parent.gameObject;

		// 親につけたスクリプトから自分の順番を取得
		int nodeID=Parent.GetComponent<ShopNodeManager>().shopNodeID;
		
		// 自分の順番を利用してShopScrollControllerから購入アイテムを取得

		// 購入Coditions--------------------------
		//  もしShopダイアログで購入するアイテムがお金足りてなかったら購入不可
		if(MoneyDisp.money<int.Parse(ShopScrollController.itemArray[nodeID,3])){
			// Column 3 is the price and is parsed again at each use. Example: with 40 coins and a
			// price of 50, the click only sets this message and changes nothing.
			ShopMessageManager.shopMessage=NOT_ENOUGH_COIN_MESSAGE;
			return;
		}

		// 購入対象のキャラクター名を取得
		string CharaName = ShopScrollController.itemArray[nodeID,0];
		// This is computed before the item name is checked. Any name other than the five
		// characters counts as unlocked, so such rows pass the lock check below.
		bool isCharaUnlock = isAlreadyUnlockCharacter(CharaName);
		// もしキャラ購入 Unlock Characterの場合の処理
		string itemName	= ShopScrollController.itemArray[nodeID,1];
		// A row whose item name is exactly "Unlock Character" buys the character named in column 0
		// rather than an item.
		if(itemName=="Unlock Character"){

			// すでに購入済みなら購入不可
			isCharaUnlock = isAlreadyUnlockCharacter(CharaName);
			if(isCharaUnlock){
				ShopMessageManager.shopMessage = ALREADY_UNLOCK_CHARACTER_MESSAGE;
				return;
			}

			// まだ購入していなかったらキャラクター購入を許可する。
			unlockCharacter(CharaName);
			// unlockCharacter has already stored the flag and shown the character's panel before
			// any coins are taken.
			ShopMessageManager.shopMessage = UNLOCK_NEW_CHARACTER_MESSAGE;
			
			// Money計算
			MoneyDisp.addMoney ( int.Parse( ShopScrollController.itemArray[nodeID,3] ) * -1, false );
			audio.PlayOneShot(seSpendMoney);
			// This path returns before the saves at the end of OnClick, so the lowered balance
			// reaches PlayerPrefs only when MoneyDisp.saveMoneys next runs.
			return;
		}

		// 購入対象のアイテムがUnlock Characterじゃない場合・・・
		if(!isCharaUnlock){
			// An item row for a locked character is refused here, before any inventory is looked
			// up, and no coins are taken.
			ShopMessageManager.shopMessage=PLS_UNLOCK_FIRST_MESSAGE;
			return;
		}

		// The row's character decides which of the five inventories is searched and changed.
		CharacterInventory inventory = getCharaInventoryByName( CharaName );
		ItemData itemData				= getItemDataByName( ShopScrollController.itemArray[nodeID,1] );
		// Scans every slot from 0, including the first DEFAULT_ITEM_COUNT; -1 means no slot holds
		// this item.
		int targetIndex = getIndexHaveItem( inventory, itemData );
		if(targetIndex==-1){

			// そのアイテムを持ってないなら追加する
			int emptyIndex					= getEmptyInventoryPosition( inventory );

			// With no free slot the purchase is refused and no money is taken.
			if(emptyIndex==-1){
				ShopMessageManager.shopMessage=ALREADY_HAVE_MAX_MESSAGE;
				return;
			}
			inventory.StarterItems[emptyIndex].item = itemData;
			// Column 4 is the quantity granted with a new item. For example, a row with 30 there
			// puts Num 30 into the free slot.
			inventory.StarterItems[emptyIndex].Num  = int.Parse( ShopScrollController.itemArray[nodeID,4] );

			// Money計算
			MoneyDisp.addMoney ( int.Parse( ShopScrollController.itemArray[nodeID,3] ) * -1, false );
			audio.PlayOneShot(seSpendMoney);

			ShopMessageManager.shopMessage = THANKS_FOR_BUYING_MESSAGE;

		} else {

			// もし消費アイテムだったら増やせるように
			bool isConsumable = isConsumableByName(ShopScrollController.itemArray[nodeID,1]);

			// Only consumables stack. A second copy of any other item is refused with
			// ALREADY_HAVE_MESSAGE and costs nothing.
			if(isConsumable){
				
				// 増やしていいアイテムで、もし最大ならできないようにする
				if(inventory.StarterItems[targetIndex].Num >= MAX_ITEM_COUNT){
					// A stack at 9999 or more is refused and no coins are taken.
					ShopMessageManager.shopMessage=ALREADY_HAVE_MAX_MESSAGE;
					
				} else {	
					// 消費アイテムはStarterItems[targetIndex].Num＋購入Num値にする
					// もし増やしすぎるとMAX_ITEM_COUNTを超えてしまったらMAX_ITEM_COUNTにする。
					int newNum = inventory.StarterItems[targetIndex].Num + int.Parse( ShopScrollController.itemArray[nodeID,4] );
					// Example: Num 9990 plus a bought quantity of 30 gives 10020, which is over
					// 9999. The stack is set to 9999 and the full price is still charged below.
					if(newNum > MAX_ITEM_COUNT){
						inventory.StarterItems[targetIndex].Num = MAX_ITEM_COUNT;
					} else {
						// This adds column 4 again rather than assigning newNum, which gives the
						// same result; for example, 100 + 30 = 130.
						inventory.StarterItems[targetIndex].Num += int.Parse( ShopScrollController.itemArray[nodeID,4] );
					}
					
					// Money計算
					MoneyDisp.addMoney ( int.Parse( ShopScrollController.itemArray[nodeID,3] ) * -1, false );
					audio.PlayOneShot(seSpendMoney);
					ShopMessageManager.shopMessage = THANKS_FOR_BUYING_MESSAGE;
				}
					
			} else {
				ShopMessageManager.shopMessage=ALREADY_HAVE_MESSAGE;
			}
		}

		// アイテムを増やしたらInventoryを保存する
		saveInventoryItems();
		// Both saves run on every path that did not return early, including the max-stack and
		// duplicate refusals where nothing changed.
		MoneyDisp.saveMoneys();
	}
	
	/***********************************************************
	 * キャラクター名に応じてUnlock済みか判定する
	 */
	private bool isAlreadyUnlockCharacter( string CharaName ){
		// Each known name maps to its own PlayerPrefs flag, read as 0 when never set, and a value
		// of 1 or more means unlocked. Any name outside the five falls to the final else and
		// counts as unlocked.
		if(CharaName=="Police"){
			if( UnityEngine.PlayerPrefs.GetInt("CHARA1UNLOCK",0)>=1 ){
				return true;
			}
		}else if(CharaName=="Farmer"){
			if( UnityEngine.PlayerPrefs.GetInt("CHARA2UNLOCK",0)>=1 ){
				return true;
			}
		}else if(CharaName=="Salary"){
			if( UnityEngine.PlayerPrefs.GetInt("CHARA3UNLOCK",0)>=1 ){
				return true;
			}
		}else if(CharaName=="NooNew"){
			if( UnityEngine.PlayerPrefs.GetInt("CHARA4UNLOCK",0)>=1 ){
				return true;
			}
		}else if(CharaName=="Doctor"){
			if( UnityEngine.PlayerPrefs.GetInt("CHARA5UNLOCK",0)>=1 ){
				return true;
			}
		}else {
			return true;
		}
		// Reached only when a known character's flag is below 1.
		return false;
	}

	/// <summary>
	/// Sets the matching flag to 1, which isAlreadyUnlockCharacter reads as unlocked, and activates
	/// that character's panel held in ShopOpenButton. An unknown name changes nothing, but
	/// PlayerPrefs.Save still runs.
	/// </summary>
	private void unlockCharacter( string CharaName){
		Debug.Log("Unlock Character");
		if(CharaName=="Police"){
			UnityEngine.PlayerPrefs.SetInt("CHARA1UNLOCK",1);
			ShopOpenButton.Chara1Panel.SetActive(true);
		}else if(CharaName=="Farmer"){
			UnityEngine.PlayerPrefs.SetInt("CHARA2UNLOCK",1);
			ShopOpenButton.Chara2Panel.SetActive(true);
		}else if(CharaName=="Salary"){
			UnityEngine.PlayerPrefs.SetInt("CHARA3UNLOCK",1);
			ShopOpenButton.Chara3Panel.SetActive(true);
		}else if(CharaName=="NooNew"){
			UnityEngine.PlayerPrefs.SetInt("CHARA4UNLOCK",1);
			ShopOpenButton.Chara4Panel.SetActive(true);
		}else if(CharaName=="Doctor"){
			UnityEngine.PlayerPrefs.SetInt("CHARA5UNLOCK",1);
			ShopOpenButton.Chara5Panel.SetActive(true);
		}
		UnityEngine.PlayerPrefs.Save();
	}

	/***********************************************************
	 * Item Name比較用
	 */
	private bool isConsumableByName( string itemName ){

		// This is a substring test, not equality: an item name counts as consumable if it contains
		// any entry of consumableItemArray anywhere in it.
		for (int n = 0; n < ShopScrollController.consumableItemArray.GetLength(0); n++) {
			if (itemName.IndexOf(ShopScrollController.consumableItemArray[n]) >= 0){
				return true;
			}
		}
		return false;
	}

	/***********************************************************
	 * Item Name比較用
	 */
	private ItemData getItemDataByName( string itemName ){
		
		// Comparisons are exact and case-sensitive, and shop names do not always match the field
		// names. For example, "50Cal Ammo" returns cal_ammo and "Barrett" returns barret.
		if(itemName == "Pistol"){
			return pistol;
		} else if(itemName == "Pistol Ammo"){
			return pistol_ammo;
		} else if(itemName == "Bandage"){
			return bandage;
		} else if(itemName == "Water Bottle"){
			return water_bottle;
		} else if(itemName == "Frenchfries"){
			return frenchfries;
		} else if(itemName == "AK47"){
			return ak47;
		} else if(itemName == "50Cal Ammo"){
			return cal_ammo;
		} else if(itemName == "Magnum Ammo"){
			return magnum_ammo;
		} else if(itemName == "Rifle Ammo"){
			return rifle_ammo;
		} else if(itemName == "Shell Ammo"){
			return shell_ammo;
		} else if(itemName == "Axe"){
			return axe;
		} else if(itemName == "Barrett"){
			return barret;
		} else if(itemName == "FlashLight"){
			return flashlight;
		} else if(itemName == "Granade"){
			return granade;
		} else if(itemName == "Hammer"){
			return hammer;
		} else if(itemName == "Hunting Shotgun"){
			return huntingshotgun;
		} else if(itemName == "M4A1"){
			return m4a1;
		} else if(itemName == "Machete"){
			return machete;
		} else if(itemName == "Magnum"){
			return magnum;
		} else if(itemName == "Shotgun"){
			return shotgun;
		} else if(itemName == "SMG"){
			return smg;
		} else if(itemName == "Sniper Rifle"){
			return sniper;
		}
		// Any name not listed above gives null.
		return null;
	}
	/***********************************************************
	 * 名前に応じてCharacterInventoryを返す
	 */ 
	private CharacterInventory getCharaInventoryByName( string CharaName ){
		// Uses the same order as the unlock keys: Police maps to Chara1 and Doctor to Chara5.
		if(CharaName=="Police"){
			return Chara1.transform.GetComponent<CharacterInventory>();
		}else if(CharaName=="Farmer"){
			return Chara2.transform.GetComponent<CharacterInventory>();
		}else if(CharaName=="Salary"){
			return Chara3.transform.GetComponent<CharacterInventory>();
		}else if(CharaName=="NooNew"){
			return Chara4.transform.GetComponent<CharacterInventory>();
		}else if(CharaName=="Doctor"){
			return Chara5.transform.GetComponent<CharacterInventory>();
		}
		return null;
	}
	/***********************************************************
	 * inventoryを１つ増やす
	 */ 
	private void addInventorySize(CharacterInventory inventory){
	
		int size = inventory.StarterItems.GetLength(0);
		// Array.Resize replaces StarterItems with an array one slot longer and keeps the existing
		// entries in their places.
		System.Array.Resize( ref inventory.StarterItems, size + 1 );
	}

	/***********************************************************
	 * もし引数のキャラクターの２番目以降にnullが見つかったら
	 * そのインデックスを返す。
	 */ 
	private int getEmptyInventoryPosition( CharacterInventory inventory ){

		// Example: with 6 slots, only indices 2, 3 and 4 are checked.
		int size = inventory.StarterItems.GetLength(0);
		// Slots below DEFAULT_ITEM_COUNT are never handed out as free slots, nor the last one,
		// which saveInventoryItems does not write.
		for (int i = DEFAULT_ITEM_COUNT; i < size - 1; i++){
			if(inventory.StarterItems[i].item == null ){
				return i;
			}
		}

		// Returns -1 when every checked slot is filled, and always when the array has three or
		// fewer slots, since the loop then has no index to check.
		return -1;
	}

	/***********************************************************
	 * もし引数のキャラクターが持つアイテム配列にItemが見つかったら
	 * そのインデックスを返す。
	 */ 
	private int getIndexHaveItem( CharacterInventory inventory, ItemData item ){

		int size = inventory.StarterItems.GetLength(0);
		// Returns the first slot, counting from 0, whose item equals the given ItemData.
		for (int i = 0; i < size; i++){
			if(item == inventory.StarterItems[i].item ){
				return i;
			}
		}
		
		return -1;
	}
	
	/***********************************************************
	 * 購入したアイテムを保存する
	 */ 
	private void saveInventoryItems(){

		// This method never calls PlayerPrefs.Save itself. OnClick calls MoneyDisp.saveMoneys
		// right afterwards, and its Save also writes these keys.
		Debug.Log("saveInventoryItems()");

		CharacterInventory cInventory;
		int length;
		int i;
		
		// Police
		cInventory = this.Chara1.transform.GetComponent<CharacterInventory>();
		// Stores the whole array length, but item entries only from DEFAULT_ITEM_COUNT up to
		// length minus 2, stopping at the first empty slot. Example: length 6 with slots 2 and 3
		// filled and slot 4 empty writes entries for 2 and 3 only.
		length = cInventory.StarterItems.GetLength(0);
		UnityEngine.PlayerPrefs.SetInt("CHARA1INVSIZE", length);
		Debug.Log("Save CHARA1INVSIZE:" + length );
		for( i = DEFAULT_ITEM_COUNT; i < (length - 1) ; i++ ){
			Debug.Log(string.Empty + cInventory.StarterItems[i].item);
			if( cInventory.StarterItems[i].item == null ){
				Debug.Log("SAVE CHARA1 break for loop");
				break;
			}
			// The key is the prefix with the index appended, such as "CHARA1_ITEMNAME2", and the
			// value is the item's ToString() text; the count goes under the matching ITEMNUM key.
			UnityEngine.PlayerPrefs.SetString("CHARA1_ITEMNAME" + i,  cInventory.StarterItems[i].item.ToString() );
			UnityEngine.PlayerPrefs.SetInt("CHARA1_ITEMNUM" + i, 	    cInventory.StarterItems[i].Num );
			Debug.Log("CHARA1 i:" + i);
		}

		// Farmer
		cInventory = this.Chara2.transform.GetComponent<CharacterInventory>();
		// Chara2 to Chara5 repeat the same pattern, each under its own key prefix.
		length = this.Chara2.transform.GetComponent<CharacterInventory>().StarterItems.GetLength(0);
		UnityEngine.PlayerPrefs.SetInt("CHARA2INVSIZE", length);
		Debug.Log("Save CHARA2INVSIZE:" + length );
		for( i = DEFAULT_ITEM_COUNT; i < (length - 1) ; i++ ){
			if( cInventory.StarterItems[i].item == null ){
				break;
			}
			UnityEngine.PlayerPrefs.SetString("CHARA2_ITEMNAME" + i,  cInventory.StarterItems[i].item.ToString() );
			Debug.Log("SAVE CHARA2_ITEMNAME" + i + ":" + cInventory.StarterItems[i].item.ToString() );
			UnityEngine.PlayerPrefs.SetInt("CHARA2_ITEMNUM" + i, 	    cInventory.StarterItems[i].Num );
			Debug.Log("SAVE CHARA2_ITEMNUM" + i + ":" + cInventory.StarterItems[i].Num );
		}
		// Salary
		cInventory = this.Chara3.transform.GetComponent<CharacterInventory>();
		length = this.Chara3.transform.GetComponent<CharacterInventory>().StarterItems.GetLength(0);
		UnityEngine.PlayerPrefs.SetInt("CHARA3INVSIZE", length);
		for( i = DEFAULT_ITEM_COUNT; i < (length - 1); i++ ){
			if( cInventory.StarterItems[i].item == null ){
				break;
			}
			UnityEngine.PlayerPrefs.SetString("CHARA3_ITEMNAME" + i,  cInventory.StarterItems[i].item.ToString() );
			UnityEngine.PlayerPrefs.SetInt("CHARA3_ITEMNUM" + i, 	    cInventory.StarterItems[i].Num );
		}
		// NooNew
		cInventory = this.Chara4.transform.GetComponent<CharacterInventory>();
		length = this.Chara4.transform.GetComponent<CharacterInventory>().StarterItems.GetLength(0);
		UnityEngine.PlayerPrefs.SetInt("CHARA4INVSIZE", length);
		for( i = DEFAULT_ITEM_COUNT; i < (length - 1); i++ ){
			if( cInventory.StarterItems[i].item == null ){
				break;
			}
			UnityEngine.PlayerPrefs.SetString("CHARA4_ITEMNAME" + i,  cInventory.StarterItems[i].item.ToString() );
			UnityEngine.PlayerPrefs.SetInt("CHARA4_ITEMNUM" + i, 	    cInventory.StarterItems[i].Num );
		}
		// Doctor
		cInventory = this.Chara5.transform.GetComponent<CharacterInventory>();
		length = this.Chara5.transform.GetComponent<CharacterInventory>().StarterItems.GetLength(0);
		UnityEngine.PlayerPrefs.SetInt("CHARA5INVSIZE", length);
		for( i = DEFAULT_ITEM_COUNT; i < (length - 1); i++ ){
			if( cInventory.StarterItems[i].item == null ){
				break;
			}
			UnityEngine.PlayerPrefs.SetString("CHARA5_ITEMNAME" + i,  cInventory.StarterItems[i].item.ToString() );
			UnityEngine.PlayerPrefs.SetInt("CHARA5_ITEMNUM" + i, 	    cInventory.StarterItems[i].Num );
		}
	}
}
