using UnityEngine;
using TapjoyUnity;
using UnityEngine.UI;
/// <summary>
/// Shown when the player dies. It plays the StageFailed video and grants coins at most once per
/// showing.
/// </summary>
public class PlayerDeadPanel : MonoBehaviour {

	public TJPlacement stageFailedP;
	private int beforeCoin;
	// Starts closed, so a video that OnEnable did not show pays nothing here.
	private int adsCount = 1;

	private Transform popupPanel;

	// Use this for initialization
	void Start () {
		tapjoyReady ();

		popupPanel = GameObject.Find ("GameManager").transform.Find ("PopUpPanelCanvas/PopUpPanel");

		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
			
		// Tapjoy video events
		Tapjoy.OnVideoStart += HandleVideoStart;
		Tapjoy.OnVideoError += HandleVideoError;
		Tapjoy.OnVideoComplete += HandleVideoComplete;
	}

	// Start added the handlers once; a destroyed panel gets no more Tapjoy events.
	void OnDestroy(){
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;

		Tapjoy.OnVideoStart -= HandleVideoStart;
		Tapjoy.OnVideoError -= HandleVideoError;
		Tapjoy.OnVideoComplete -= HandleVideoComplete;
	}


	/// <summary>
	/// This runs from both Start and OnEnable, so if the placement could not be created or
	/// connection failed, a later enable tries again.
	/// </summary>
	private void tapjoyReady(){
		// Check if the player is already connected to Tapjoy
		if (!Tapjoy.IsConnected) {
			// Connect to Tapjoy
			Tapjoy.Connect ();
		}

		// Check if the player is connected to Tapjoy
		if (Tapjoy.IsConnected) {

			// You may preload your placement here in advance
			// The arg is your app's placement name

			if (stageFailedP == null) {
				stageFailedP = TJPlacement.CreatePlacement ("StageFailed");

				if (stageFailedP != null) {
					stageFailedP.RequestContent ();
				}
			}

		} else {
			// Tapjoy is not connected. 
			// Placement content will not be available.
			Debug.Log ("Tapjoy not connected.");
		}
	}

	void OnEnable(){
		Debug.LogWarning ("PlayerDeadPanel OnEnable");
		tapjoyReady ();

		if (stageFailedP != null && stageFailedP.IsContentReady ()) {
			// The counter is reset before showing, so the completion handler grants coins for this
			// showing only.
			adsCount = 0;
			stageFailedP.ShowContent ();
		} else {
			// Placement content is not ready, cannot show it
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void HandlePlacementRequestSuccess (TJPlacement placement)
	{
	}

	public void HandlePlacementRequestFailure (TJPlacement placement, string error)
	{
		Debug.LogWarning ("Tapjoy Error:" + error);
	}

	public void HandlePlacementContentReady (TJPlacement placement)
	{
	}

	public void HandlePlacementContentShow (TJPlacement placement)
	{
	}

	public void HandlePlacementContentDismiss (TJPlacement placement)
	{
	}

	public void HandleVideoStart() 
	{
		// Records the balance at video start, so the popup reports the actual gain.
		beforeCoin = MoneyDisp.money;
	}

	public void HandleVideoError(string status)
	{
		ShopPopupMessage.shopPopUpMessage = "Error Status:" + status;
	}

	public void HandleVideoComplete() 
	{
		Debug.Log ("Handle VideoComplete");
		// After one reward, further completions are ignored until OnEnable shows the video again.
		if (adsCount >= 1) {
			Debug.Log ("Handle stage failed adsCount>=1  adsCount:" + adsCount);
			return;
		}


		getCoinByAd();
	}
		
	private void getCoinByAd(){
		popupPanel = GameObject.Find ("GameManager").transform.Find ("PopUpPanelCanvas/PopUpPanel");

		// The reward is half of maxTakeMoney, using integer division, with a floor of 10. For
		// example, 35 gives 17, and 12 gives 6, which is raised to 10.
		int rewardCoin = MoneyDisp.maxTakeMoney / 2;

		if (rewardCoin < 10) {
			rewardCoin = 10;
		}

		MoneyDisp.addMoney (rewardCoin,true);
		MoneyDisp.saveMoneys ();

		// Shows the balance change since video start, not rewardCoin itself.
		ShopPopupMessage.shopPopUpMessage = "YOU GOT \n" + (MoneyDisp.money - beforeCoin)+"Coins!\n(0.5-1.5 times of HighScore)";

		popupPanel.gameObject.SetActive (true);


		adsCount++;
	}


}
