/*
 * Drives the Scene from the example with typed commands and checks the returned screen,
 * PlayerPrefs and the scripts' static fields. Each test builds its own Scene, which destroys the
 * active objects of the one before. Values are seeded through PlayerPrefs before the constructor
 * runs, and some tests set MoneyDisp's balance directly.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job through the example's scene. The tests share one class, so they run one at a time:
/// the scripts keep static state.
/// </summary>
public class JobTests {

	public JobTests () {
		// The first access loads PlayerPrefs.txt and DeleteAll then clears it; the dictionary
		// stays loaded, so the file is never read again and every test starts with no keys.
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// The loop has no bound, so a pair that is not in itemArray runs past its rows and throws
	/// IndexOutOfRangeException.
	/// </summary>
	static string Buy (Scene scene, string chara, string item) {
		for (int n = 0; ; n++) {
			if (ShopScrollController.itemArray [n, 0] == chara && ShopScrollController.itemArray [n, 1] == item) {
				return scene.Command ("buy " + n);
			}
		}
	}

	/// <summary>
	/// The character lines come after all Text lines and start with Police, the first entry of
	/// CHARACTERS.
	/// </summary>
	static string Characters (string screen) {
		return screen.Substring (screen.IndexOf ("Police ("));
	}

	// How many times the scripts log the text while the command runs.
	static int Logged (Scene scene, string command, string text) {
		// Debug.Log writes to standard error, so error output is captured for the command and
		// restored in finally; text is used as a regex pattern.
		TextWriter stderr = System.Console.Error;
		StringWriter log = new StringWriter ();
		System.Console.SetError (log);
		try {
			scene.Command (command);
		} finally {
			System.Console.SetError (stderr);
		}
		return Regex.Matches (log.ToString (), text).Count;
	}

	[Fact]
	public void ShopOpensAndCloses () {
		Scene scene = new Scene ();
		// "shop" toggles the view: the first call shows the shop's message and hides Money, and
		// the second reverses it.
		string shop = scene.Command ("shop");
		Assert.Contains ("ShopMessage: Hi. If you buy item", shop);
		Assert.DoesNotContain ("Money:", shop);
		string menu = scene.Command ("shop");
		Assert.Contains ("Money:", menu);
		Assert.DoesNotContain ("ShopMessage:", menu);

		scene.Command ("shop");
		// With MONEY unset, the test expects the balance to fall short of row 0's price of 10.
		Assert.Contains ("ShopMessage: You don't have enough Coins.", scene.Command ("buy 0"));
		Assert.DoesNotContain ("ShopMessage:", scene.Command ("leave"));
		Assert.Contains ("ShopMessage: Hi. If you buy item", scene.Command ("shop"));
	}

	[Fact]
	public void StartRestoresUnlocksAndStarterItems () {
		// Only the value 1 unlocks: Police (1) is shown and Salary (2) hidden, while Farmer is
		// shown despite its 0. Item names are saved in Object.ToString's "name (Type)" form.
		PlayerPrefs.SetInt ("CHARA1UNLOCK", 1);
		PlayerPrefs.SetInt ("CHARA2UNLOCK", 0);
		PlayerPrefs.SetInt ("CHARA3UNLOCK", 2);
		PlayerPrefs.SetString ("CHARA1_ITEMNAME2", "Pistol_Drop (ItemData)");
		PlayerPrefs.SetInt ("CHARA1_ITEMNUM2", 1);
		PlayerPrefs.SetString ("CHARA1_ITEMNAME3", "PistolAmmo_Drop (ItemData)");
		PlayerPrefs.SetInt ("CHARA1_ITEMNUM3", 30);

		string screen = new Scene ().Screen ();
		Assert.Contains ("Police (shown): Pistol_Drop x1 PistolAmmo_Drop x30\n", screen);
		Assert.Contains ("Farmer (shown):", screen);
		Assert.Contains ("Salary (hidden):", screen);
	}

	[Fact]
	public void CatalogueRowsCanAllBeBoughtAndLoadedAgain () {
		// The 26 rows cost 4010 coins in all, well under this balance.
		PlayerPrefs.SetInt ("MONEY", 100000);
		Scene scene = new Scene ();
		scene.Command ("shop");
		// The prefab under the inactive holder is not found, so each match is a row under
		// ShopScroll, with IDs 0 to 25.
		ShopNodeManager[] rows = UnityEngine.Object.FindObjectsOfType<ShopNodeManager> ();
		Assert.Equal (ShopScrollController.itemArray.GetLength (0), rows.Length);
		Assert.All (rows, row => Assert.Equal ("ShopScroll", row.transform.parent.name));
		Assert.Equal (Enumerable.Range (0, rows.Length), rows.Select (row => row.shopNodeID).OrderBy (id => id));

		int items = 0;
		for (int n = 0; n < rows.Length; n++) {
			// In row order, each character's unlock row comes before its items, so no item
			// purchase is refused for a locked character.
			string screen = scene.Command ("buy " + n);
			bool unlock = ShopScrollController.itemArray [n, 1] == "Unlock Character";
			Assert.Contains (unlock ? "ShopMessage: You unlock New Character!" : "ShopMessage: Thank you.", screen);
			items += unlock ? 0 : 1;
		}
		string bought = Characters (scene.Screen ());
		// 26 rows less 4 unlock rows leave 22 items, each in its own filled slot.
		Assert.Equal (items, Regex.Matches (bought, "_Drop x").Count);
		Assert.DoesNotContain ("(hidden)", bought);
		// A new Scene rebuilds the same lines from the saved PlayerPrefs.
		Assert.Equal (bought, Characters (new Scene ().Screen ()));
	}

	[Fact]
	public void BuyingUnlocksAndFillsSlots () {
		// Balance trace: 1000 − 100 unlock = 900, − 80 Shotgun = 820, − 2 × 20 Shell Ammo = 780, −
		// 10 Bandage = 770. Shell Ammo stacks 20 + 20 = 40, and Bandage 9998 + 3 stops at 9999.
		PlayerPrefs.SetInt ("MONEY", 1000);
		PlayerPrefs.SetString ("CHARA2_ITEMNAME2", "Bandage_Drop (ItemData)");
		PlayerPrefs.SetInt ("CHARA2_ITEMNUM2", 9998);
		Scene scene = new Scene ();
		scene.Command ("shop");

		string screen = Buy (scene, "Police", "Unlock Character");
		Assert.Contains ("ShopMessage: You unlock New Character!", screen);
		Assert.Contains ("Police (shown):", screen);
		Assert.Equal (1, PlayerPrefs.GetInt ("CHARA1UNLOCK", 0));
		Assert.Equal (900, MoneyDisp.money);

		screen = Buy (scene, "Police", "Shotgun");
		Assert.Contains ("ShopMessage: Thank you.", screen);
		Assert.Equal (820, MoneyDisp.money);
		Assert.Equal ("ShotGun_Drop (ItemData)", PlayerPrefs.GetString ("CHARA1_ITEMNAME2"));

		Buy (scene, "Police", "Shell Ammo");
		screen = Buy (scene, "Police", "Shell Ammo");
		Assert.Contains ("Police (shown): ShotGun_Drop x1 ShellAmmo_Drop x40\n", screen);
		Assert.Equal (40, PlayerPrefs.GetInt ("CHARA1_ITEMNUM3", 0));

		screen = Buy (scene, "Farmer", "Bandage");
		Assert.Contains ("Farmer (shown): Bandage_Drop x9999\n", screen);
		Assert.Equal (770, MoneyDisp.money);
	}

	[Fact]
	public void RefusedPurchasesTakeNoCoins () {
		PlayerPrefs.SetInt ("MONEY", 150);
		PlayerPrefs.SetInt ("CHARA1UNLOCK", 1);
		PlayerPrefs.SetString ("CHARA2_ITEMNAME2", "Pistol_Drop (ItemData)");
		PlayerPrefs.SetInt ("CHARA2_ITEMNUM2", 1);
		PlayerPrefs.SetString ("CHARA2_ITEMNAME3", "Bandage_Drop (ItemData)");
		PlayerPrefs.SetInt ("CHARA2_ITEMNUM3", 9999);
		// The other slots that are saved are full too.
		string farmer = "Farmer (shown): Pistol_Drop x1 Bandage_Drop x9999";
		string[] others = { "ShotGun", "ShellAmmo", "Magnum", "MagnumAmmo", "SMG", "Granade", "HuntingShotGun", "MachineGun", "RifleAmmo", "M4Gun" };
		for (int i = 0; i < others.Length; i++) {
			PlayerPrefs.SetString ("CHARA2_ITEMNAME" + (i + 4), others [i] + "_Drop (ItemData)");
			PlayerPrefs.SetInt ("CHARA2_ITEMNUM" + (i + 4), 1);
			farmer += " " + others [i] + "_Drop x1";
		}
		Scene scene = new Scene ();
		scene.Command ("shop");

		string[,] refusals = {
			{ "Farmer", "Machete", "You don't have enough Coins." },
			{ "Doctor", "Barrett", "You don't have enough Coins." },
			{ "Salary", "SMG", "You can not buy that item because you don't unlock Character." },
			{ "Farmer", "Pistol", "You already have that item." },
			{ "Farmer", "Bandage", "You already have max." },
			{ "Police", "Unlock Character", "You already unlock that Character." },
			{ "Farmer", "Axe", "You already have max." },
		};
		// At 30 coins, Machete (40) and Barrett (800) are unaffordable. From the third case on the
		// balance is 150, which covers every remaining price, including SMG's 150, so the refusals
		// below cannot come from money.
		MoneyDisp.setMoney (30);
		for (int n = 0; n < refusals.GetLength (0); n++) {
			if (n == 2) {
				MoneyDisp.setMoney (150);
			}
			string screen = Buy (scene, refusals [n, 0], refusals [n, 1]);
			Assert.Contains ("ShopMessage: " + refusals [n, 2] + "\n", screen);
			// The Farmer's slots stay unchanged after each refusal.
			Assert.Contains (farmer + "\n", screen);
		}
		Assert.Equal (150, MoneyDisp.money);
	}

	[Fact]
	public void KillsPayAndTheBalanceLasts () {
		Scene scene = new Scene ();
		// Each kill adds 1 coin and 1 point, giving 2 after two kills; "expire" adds nothing.
		scene.Command ("kill");
		string screen = scene.Command ("kill");
		Assert.Contains ("Money: 2Coins\nScore: 2\nHiScore: 2\n", screen);
		Assert.Contains ("Money: 2Coins\nScore: 2\nHiScore: 2\n", scene.Command ("expire"));

		// After Quit a new Scene shows the score back at 0, while money and the high score remain.
		scene.Quit ();
		Assert.Contains ("Money: 2Coins\nScore: 0\nHiScore: 2\n", new Scene ().Screen ());
	}

	[Fact]
	public void FreeCoinsPayHalfTheBestAtLeastTen () {
		// Pairs of saved best and payout: 35 gives 35 / 2 = 17 in integer division, and 0 gives
		// the minimum of 10.
		int[,] cases = { { 35, 17 }, { 0, 10 } };
		for (int n = 0; n < cases.GetLength (0); n++) {
			PlayerPrefs.SetInt ("MAXTAKEMONEY", cases [n, 0]);
			PlayerPrefs.SetInt ("MONEY", 0);
			Scene scene = new Scene ();
			scene.Command ("shop");
			// The video plays in the Start of the object ShowContent creates, inside the command's
			// frame, so one "coins" logs exactly once.
			Assert.Equal (1, Logged (scene, "coins", "HandleVideoComplete"));
			string screen = scene.Command ("shop");
			Assert.Contains ("PopUpPanel: YOU GOT \n" + cases [n, 1] + "Coins!", screen);
			Assert.Contains ("Money: " + cases [n, 1] + "Coins", screen);
		}
	}

	[Fact]
	public void DeathPaysOnceForEachShowing () {
		// The first scene is replaced before counting, so the single match expected below covers
		// that scene's scripts as well.
		new Scene ().Command ("die");
		PlayerPrefs.SetInt ("MONEY", 0);
		Scene scene = new Scene ();
		// The shop's other coin button listens to the same videos.
		new GameObject ("PopUpPanel").transform.parent = GameObject.Find ("ShopCanvas").transform.Find ("InShopCanvas");
		new GameObject ("CoinButton").AddComponent<GetCoinButton> ();
		Assert.Equal (1, Logged (scene, "die", "Handle VideoComplete"));
		string screen = scene.Screen ();
		// Death pays 10, the free-coin button 10 more and a second death 10 more: 10, 20, 30.
		Assert.Contains ("PopUpPanel: YOU GOT \n10Coins!", screen);
		Assert.Contains ("Money: 10Coins", screen);
		scene.Command ("shop");
		scene.Command ("coins");
		Assert.Contains ("Money: 20Coins", scene.Command ("shop"));
		Assert.Contains ("Money: 30Coins", scene.Command ("die"));
	}

	[Fact]
	public void SignedInPlayerSeesTheBestOnTheLeaderboard () {
		Scene scene = new Scene ();
		scene.Command ("kill");
		TextWriter stdout = System.Console.Out;
		StringWriter output = new StringWriter ();
		System.Console.SetOut (output);
		try {
			scene.Command ("leaderboard");
		} finally {
			System.Console.SetOut (stdout);
		}
		// One kill gives a score of 1; sign-in always succeeds, and ShowLeaderboardUI prints each
		// board's best to standard output, which is captured above.
		Assert.Contains ("Leaderboard YOUR_LEADERBOARD_ID: 1", output.ToString ());
	}
}
