/*
 * Holds the coin balance and the best single-play coin total as static fields shared by the shop,
 * the ad reward and the per-kill reward code. Start loads both from PlayerPrefs and resets the
 * per-play count, and Update writes the balance to this object's Text every frame. addMoney
 * changes the balance and, for non-ad gains, the per-play total, reporting any new best to the
 * leaderboard and achievements. saveMoneys stores and flushes both values, including on quit.
 */
using UnityEngine;

using GooglePlayGames;

public class MoneyDisp : MonoBehaviour {

	public static int money = 0;
	private const int MAX_MONEY = 999999999;

	public static int maxTakeMoney = 0;
	/// <summary>
	/// Coins earned in the current play. This value is never saved, and Start resets it to 0.
	/// </summary>
	public static int takeMoneyOnePlay = 0;
	private const int MAX_TAKE_MONEY = 999999999;

	/// <summary>
	/// Thresholds are checked against maxTakeMoney, and each one reached reports its achievement at
	/// 100 percent. For example, a best of 350 reports the first three.
	/// </summary>
	private const int ACHIEVE01 = 10;
	private const int ACHIEVE02 = 100;
	private const int ACHIEVE03 = 300;
	private const int ACHIEVE04 = 500;
	private const int ACHIEVE05 = 1000;
	private const int ACHIEVE06 = 5000;
	private const int ACHIEVE07 = 10000;
	private const int ACHIEVE08 = 30000;
	private const int ACHIEVE09 = 50000;
	private const int ACHIEVE10 = 100000;
	
	// Use this for initialization
	void Start () {
		money = UnityEngine.PlayerPrefs.GetInt("MONEY",0);
		maxTakeMoney = UnityEngine.PlayerPrefs.GetInt("MAXTAKEMONEY",0);
		takeMoneyOnePlay = 0;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<UnityEngine.UI.Text>().text = money + "Coins";
	}

	/**
	 * 現在所持金を変更する
	 */
	public static void addMoney (int n, bool getByAds) {
		// 一般的な加算
		// Balances above MAX_MONEY are clamped to it. Spending passes a negative n, which lowers
		// the balance with no floor, so callers must check the balance first.
		if( money + n > MAX_MONEY ){
			// Example: a balance of 999999990 plus 20 is set to MAX_MONEY instead of 1000000010.
			money = MAX_MONEY;
		} else {
			money += n;
		}

		// 1プレイの獲得金
		if(!getByAds && n > 0){
			// Only positive amounts not from ads count toward the per-play total, so spending and
			// ad rewards never move the high score.
			if( takeMoneyOnePlay+n > MAX_TAKE_MONEY ){
				takeMoneyOnePlay = MAX_TAKE_MONEY;
			} else {
				takeMoneyOnePlay+=n;
			}
			// Other Process.
			if(takeMoneyOnePlay>maxTakeMoney){
				// The score and achievements are reported only when this play's total beats the
				// stored best, and every threshold already met is reported again each time.
				maxTakeMoney = takeMoneyOnePlay;
				Social.ReportScore(maxTakeMoney, "YOUR_LEADERBOARD_ID", (bool success) => {
				});
				// Achievements
				if(maxTakeMoney>=ACHIEVE01){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_01", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE02){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_02", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE03){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_03", 100.0, (bool success) => {
						});					
				}
				if(maxTakeMoney>=ACHIEVE04){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_04", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE05){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_05", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE06){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_06", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE07){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_07", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE08){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_08", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE09){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_09", 100.0, (bool success) => {
						});
				}
				if(maxTakeMoney>=ACHIEVE10){
					Social.ReportProgress("YOUR_ACHIEVEMENT_ID_10", 100.0, (bool success) => {
						});
				}
			}
		}
	}

	/// <summary>
	/// Sets the balance directly, with no clamp and no change to the per-play total or the best.
	/// </summary>
	public static void setMoney (int n) {
		money = n;
	}

	/**
	 * 保存
	 */
	public static void saveMoneys(){
		UnityEngine.PlayerPrefs.SetInt("MONEY",money);
		UnityEngine.PlayerPrefs.SetInt("MAXTAKEMONEY",maxTakeMoney);
		UnityEngine.PlayerPrefs.Save();
	}

	void OnApplicationQuit() {
		saveMoneys();
		((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut() ;
	}
}
