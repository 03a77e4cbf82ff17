/*
 * Pays coins for a finished rewarded video shown through the "GetFreeCoinButton" Tapjoy placement.
 * Start and OnEnable attach handlers to Tapjoy's static events, connect if needed, and create the
 * placement and request its content; OnDisable detaches them. startTapjoyAd, the click entry
 * point, opens the reward window and shows the content if it is ready. A completion then pays half
 * the best single-play coin total, with a minimum of 10. Results and errors appear through
 * ShopPopupMessage.shopPopUpMessage on the PopUpPanel found under ShopCanvas.
 */
using UnityEngine;
using TapjoyUnity;

public class GetCoinButton : MonoBehaviour {

	/**
	 * Fields
	 */
	public TJPlacement directPlayPlacement;
	private Transform shopPopupPanel;
	// Starts closed, so a video that startTapjoyAd did not show pays nothing here.
	private int adsCount = 1;

	// Use this for initialization
	void Start () {
		// The panel is looked up by path under ShopCanvas and hidden until a message needs it.
		shopPopupPanel = GameObject.Find("ShopCanvas").transform.Find("InShopCanvas/PopUpPanel");
		shopPopupPanel.gameObject.SetActive(false);

		// OnEnable ran before Start and added the same handlers: take those off, so each is added once.
		OnDisable();
		// Tapjoyのイベント設定
		TJPlacement.OnRequestSuccess+=HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure+=HandlePlacementRequestFailure;
		TJPlacement.OnContentReady+=HandlePlacementContentReady;
		TJPlacement.OnContentShow+=HandlePlacementContentShow;
		TJPlacement.OnContentDismiss+=HandlePlacementContentDismiss;
		
		Tapjoy.OnVideoStart+=HandleVideoStart;
		Tapjoy.OnVideoError+=HandleVideoError;
		Tapjoy.OnVideoComplete+=HandleVideoComplete;
		
		// If IsConnected is still false right after Connect, no placement is created here;
		// startTapjoyAd repeats the same steps on the next click.
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();        
		}
		if(Tapjoy.IsConnected){
			if (directPlayPlacement == null)
			{
				// The placement is created and its content requested only while
				// directPlayPlacement is null; after that the same placement is reused.
				directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
				if (directPlayPlacement != null)
				{
					directPlayPlacement.RequestContent();
				}
			}
		} else {
			Debug.LogWarning("Tapjoyに接続されていません");
		}
	}

	// Update is called once per frame
	void Update () {
	}
	
	void OnEnable(){
		shopPopupPanel = GameObject.Find("ShopCanvas").transform.Find("InShopCanvas/PopUpPanel");
		shopPopupPanel.gameObject.SetActive(false);

		// Tapjoyのイベント設定
		TJPlacement.OnRequestSuccess+=HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure+=HandlePlacementRequestFailure;
		TJPlacement.OnContentReady+=HandlePlacementContentReady;
		TJPlacement.OnContentShow+=HandlePlacementContentShow;
		TJPlacement.OnContentDismiss+=HandlePlacementContentDismiss;
		
		Tapjoy.OnVideoStart+=HandleVideoStart;
		Tapjoy.OnVideoError+=HandleVideoError;
		Tapjoy.OnVideoComplete+=HandleVideoComplete;
		
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();        
		}
		if(Tapjoy.IsConnected){
			if (directPlayPlacement == null)
			{
				directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
				if (directPlayPlacement != null)
				{
					directPlayPlacement.RequestContent();
				}
			}
		} else {
			Debug.LogWarning("Tapjoyに接続されていません");
		}
	}

	// A disabled or destroyed button gets no more Tapjoy events; OnEnable adds the handlers again.
	void OnDisable(){
		TJPlacement.OnRequestSuccess-=HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure-=HandlePlacementRequestFailure;
		TJPlacement.OnContentReady-=HandlePlacementContentReady;
		TJPlacement.OnContentShow-=HandlePlacementContentShow;
		TJPlacement.OnContentDismiss-=HandlePlacementContentDismiss;
		
		Tapjoy.OnVideoStart-=HandleVideoStart;
		Tapjoy.OnVideoError-=HandleVideoError;
		Tapjoy.OnVideoComplete-=HandleVideoComplete;
	}

	/**
	 * 広告再生イベントハンドラ
	 */
	public void startTapjoyAd () {
		// Setting this to 0 opens the reward window: the next video completion raises it to 1,
		// which getCoinByAd accepts.
		adsCount = 0;
		// Tapjoyのイベント設定
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();
		}
		if(Tapjoy.IsConnected){
			if (directPlayPlacement == null)
			{
				directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
				if (directPlayPlacement != null)
				{
					directPlayPlacement.RequestContent();
				}
			}
		} else {
			Debug.LogWarning("Tapjoyに接続されていません");
		}
		// Content is shown only when it is already loaded; otherwise the click only opens the
		// try-again popup.
		if(directPlayPlacement != null && directPlayPlacement.IsContentReady()){
			directPlayPlacement.ShowContent();
		} else {
			ShopPopupMessage.shopPopUpMessage = "Not ready for play ads.\nPlease try again later.";
			shopPopupPanel.gameObject.SetActive(true);
		}
	}

	/**
	 * 広告再生正常終了時にコインをあげる
	 */
	private void getCoinByAd(){

		// The first completion after startTapjoyAd leaves adsCount at 1 and pays out; later
		// completions, and those of videos this button did not show, are ignored.
		if(adsCount>1){
			return;
		}

		// Integer division halves the best single-play total. Example: a best of 35 gives 17, and
		// 15 gives 7, which is then raised to 10.
		int takeShopCoins = MoneyDisp.maxTakeMoney/2;
		if(takeShopCoins<10){
			takeShopCoins = 10;
		}
		// Passing true keeps this reward out of takeMoneyOnePlay, so it never changes the high
		// score or the achievements.
		MoneyDisp.addMoney(takeShopCoins, true);
		ShopPopupMessage.shopPopUpMessage = "YOU GOT \n" + takeShopCoins + "Coins!\n(Half of HiScore)";
		shopPopupPanel.gameObject.SetActive(true);
		// Saved at once, so the reward is kept even if the game closes right after the video.
		MoneyDisp.saveMoneys();
	}

	public void HandlePlacementRequestSuccess(TJPlacement placement)
	{	}

	public void HandlePlacementRequestFailure(TJPlacement placement, string error)
	{
		Debug.LogWarning("TJ Error:" + error);
	}

	public void HandlePlacementContentReady(TJPlacement placement)
	{ }

	public void HandlePlacementContentShow(TJPlacement placement)
	{ }

	public void HandlePlacementContentDismiss(TJPlacement placement)
	{ }

	public void HandleVideoStart()
	{ }

	public void HandleVideoError(string status)
	{ 
		// A video error only shows its status text and leaves adsCount unchanged.
		ShopPopupMessage.shopPopUpMessage = "Error Status:" + status;
		shopPopupPanel.gameObject.SetActive(true);
	}
	
	public void HandleVideoComplete()
	{ 
		adsCount++;
		getCoinByAd();
	}
}
