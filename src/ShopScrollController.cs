using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's catalogue. Start lays out one copy of nodePrefab for each row of itemArray, and
/// the row's BuyItemButton reads the row back through its ShopNodeManager.shopNodeID.
/// </summary>
public class ShopScrollController : MonoBehaviour {

	// Column 0 the character, 1 the item name, 2 the description, 3 the price and 4 the quantity.
	// "Unlock Character" in column 1 sells the character itself.
	public static string[,] itemArray = {
		{ "Farmer",	"Bandage",			"Stops the bleeding.",		"10",	"3" },
		{ "Farmer",	"Water Bottle",		"Quenches thirst.",			"10",	"3" },
		{ "Farmer",	"Frenchfries",		"Fills you up.",			"10",	"3" },
		{ "Farmer",	"Pistol",			"A handgun.",				"30",	"1" },
		{ "Farmer",	"Pistol Ammo",		"Bullets for the Pistol.",	"10",	"30" },
		{ "Farmer",	"Axe",				"Chops zombies.",			"30",	"1" },
		{ "Farmer",	"Hammer",			"Hits hard.",				"20",	"1" },
		{ "Farmer",	"Machete",			"A long blade.",			"40",	"1" },
		{ "Farmer",	"FlashLight",		"Lights up the night.",		"20",	"1" },
		{ "Police",	"Unlock Character",	"Play as the Police.",		"100",	"1" },
		{ "Police",	"Shotgun",			"Wide spread.",				"80",	"1" },
		{ "Police",	"Shell Ammo",		"Shells for shotguns.",		"20",	"20" },
		{ "Police",	"Magnum",			"A heavy handgun.",			"100",	"1" },
		{ "Police",	"Magnum Ammo",		"Bullets for the Magnum.",	"30",	"20" },
		{ "Salary",	"Unlock Character",	"Play as the Salary.",		"200",	"1" },
		{ "Salary",	"SMG",				"Fast fire.",				"150",	"1" },
		{ "Salary",	"Granade",			"Blows them up.",			"50",	"3" },
		{ "NooNew",	"Unlock Character",	"Play as the NooNew.",		"300",	"1" },
		{ "NooNew",	"Hunting Shotgun",	"Long range shotgun.",		"200",	"1" },
		{ "NooNew",	"AK47",				"An assault rifle.",		"300",	"1" },
		{ "NooNew",	"Rifle Ammo",		"Bullets for rifles.",		"40",	"60" },
		{ "Doctor",	"Unlock Character",	"Play as the Doctor.",		"500",	"1" },
		{ "Doctor",	"M4A1",				"An assault rifle.",		"400",	"1" },
		{ "Doctor",	"Sniper Rifle",		"One shot, one kill.",		"500",	"1" },
		{ "Doctor",	"Barrett",			"The heaviest rifle.",		"800",	"1" },
		{ "Doctor",	"50Cal Ammo",		"Bullets for the Barrett.",	"60",	"10" },
	};

	// Items that may be bought again to add to the count; matched as part of the item name.
	public static string[] consumableItemArray = { "Ammo", "Bandage", "Water Bottle", "Frenchfries", "Granade" };

	// A row: ShopNodeManager and Text, with a child button that holds BuyItemButton.
	public GameObject nodePrefab;

	// Use this for initialization
	void Start () {
		for (int n = 0; n < itemArray.GetLength (0); n++) {
			GameObject node = Instantiate (nodePrefab, this.transform) as GameObject;
			node.GetComponent<ShopNodeManager> ().SetShopNodeID (n);
			node.GetComponent<Text> ().text = itemArray [n, 0] + " / " + itemArray [n, 1] + " / " + itemArray [n, 2] + " / " + itemArray [n, 3] + "Coins x" + itemArray [n, 4];
		}
	}
}
