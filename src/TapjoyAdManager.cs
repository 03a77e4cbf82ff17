/*
 * Shows a Tapjoy placement named "GetFreeCoinButton" when asked and pays coins once its video
 * completes. Start and OnEnable find the popup and shop loading panels, hide them, hook the
 * placement and video events, and connect and create the placement; OnDisable unhooks those
 * events. startTapjoyAd records the current coins and arms a single reward by zeroing adsCount. It
 * then shows the content at once, or starts a coroutine that shows a loading panel and polls for
 * the content. HandleVideoComplete then calls getCoinByAd, which adds coins, saves them, shows the
 * popup and disarms the reward.
 */
using UnityEngine;
using System.Collections;

using TapjoyUnity;

public class TapjoyAdManager : MonoBehaviour
{
    /// <summary>
    /// Created once, by whichever of Start, OnEnable, startTapjoyAd or the coroutine first finds
    /// Tapjoy connected while this is null. Content is requested only at that creation, and the
    /// same placement is kept afterwards.
    /// </summary>
    public TJPlacement directPlayPlacement = null;
    private Transform popupPanel;
    private Transform adLoadingPanel;

    /// <summary>
    /// Reward gate: 0 means a completed video pays, and 1 or more means it does not. Because it
    /// starts at 1, a video completion before any startTapjoyAd call pays nothing.
    /// </summary>
    private int adsCount = 1;

    /// <summary>
    /// Coin total at the moment startTapjoyAd ran; the reward popup shows the change from this
    /// value.
    /// </summary>
    private int beforeCoin;

    // Use this for initialization
    void Start()
    {
        popupPanel = GameObject.Find("GameManager").transform.Find("PopUpPanelCanvas/PopUpPanel");
        popupPanel.gameObject.SetActive(false);
        adLoadingPanel = GameObject.Find("ShopCanvas").transform.Find("InShopCanvas/LoadingPanel");
        adLoadingPanel.gameObject.SetActive(false);
        // OnEnable ran before Start and added the same handlers: take those off, so each is added once.
        OnDisable();
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

        // Assign delegates for video content
        Tapjoy.OnVideoStart += HandleVideoStart;
        Tapjoy.OnVideoError += HandleVideoError;
        Tapjoy.OnVideoComplete += HandleVideoComplete;

        if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }
        // IsConnected is checked again after Connect, so the placement is created here only if the
        // connection is already up. Otherwise the warning is logged, and creation waits for
        // startTapjoyAd or the coroutine.
        if (Tapjoy.IsConnected)
        {
            if (directPlayPlacement == null)
            {
                directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
                if (directPlayPlacement != null)
                {
                    directPlayPlacement.RequestContent();
                }
            }
        }
        else
        {
            Debug.LogWarning("Tapjoyに接続されていません");
        }
    }

    void OnEnable()
    {
        popupPanel = GameObject.Find("GameManager").transform.Find("PopUpPanelCanvas/PopUpPanel");
        popupPanel.gameObject.SetActive(false);
        adLoadingPanel = GameObject.Find("ShopCanvas").transform.Find("InShopCanvas/LoadingPanel");
        adLoadingPanel.gameObject.SetActive(false);

        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

        // Assign delegates for video content
        Tapjoy.OnVideoStart += HandleVideoStart;
        Tapjoy.OnVideoError += HandleVideoError;
        Tapjoy.OnVideoComplete += HandleVideoComplete;

        if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }
        if (Tapjoy.IsConnected)
        {
            if (directPlayPlacement == null)
            {
                directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
                if (directPlayPlacement != null)
                {
                    directPlayPlacement.RequestContent();
                }
            }
        }
        else
        {
            Debug.LogWarning("Tapjoyに接続されていません");
        }
    }

    /// <summary>
    /// A disabled or destroyed manager gets no more Tapjoy events; OnEnable adds the handlers again.
    /// </summary>
    void OnDisable()
    {
        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJPlacement.OnContentReady -= HandlePlacementContentReady;
        TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;

        Tapjoy.OnVideoStart -= HandleVideoStart;
        Tapjoy.OnVideoError -= HandleVideoError;
        Tapjoy.OnVideoComplete -= HandleVideoComplete;
    }

    public void startTapjoyAd()
    {
        beforeCoin = MoneyDisp.money;
        popupPanel = GameObject.Find("GameManager").transform.Find("PopUpPanelCanvas/PopUpPanel");
        adLoadingPanel = GameObject.Find("ShopCanvas").transform.Find("InShopCanvas/LoadingPanel");
        // Arms exactly one reward for this attempt; getCoinByAd sets it back to 1 after paying.
        adsCount = 0;
        Debug.Log("Handle adsCount reset  adsCount=" + adsCount);
        if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }
        else
        {
        }
        if (Tapjoy.IsConnected)
        {
            if (directPlayPlacement == null)
            {
                directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
                if (directPlayPlacement != null)
                {
                    directPlayPlacement.RequestContent();
                }
            }
        }
        else
        {
            Debug.LogWarning("Tapjoyに接続されていません");
        }
        if (directPlayPlacement != null && directPlayPlacement.IsContentReady())
        {
            directPlayPlacement.ShowContent();
        }
        else
        {
            // The coroutine is started by name, so this string must match the coroutine method's
            // name exactly.
            StartCoroutine("showAdsCoRouting");
        }
    }
    IEnumerator showAdsCoRouting()
    {
        adLoadingPanel = GameObject.Find("ShopCanvas").transform.Find("InShopCanvas/LoadingPanel");
        adLoadingPanel.gameObject.SetActive(true);

        // Up to 9 tries, with a 1 second wait after each miss, including the last one. So the
        // failure popup appears about 9 seconds after the coroutine starts.
        for (int i=0; i<9; i++)
        {
            if (!Tapjoy.IsConnected)
            {
                Tapjoy.Connect();
            }
            if (Tapjoy.IsConnected)
            {
                if (directPlayPlacement == null)
                {
                    directPlayPlacement = TJPlacement.CreatePlacement("GetFreeCoinButton");
                    if (directPlayPlacement != null)
                    {
                        directPlayPlacement.RequestContent();
                    }
                }
            }
            else
            {
                Debug.LogWarning("Tapjoyに接続されていません");
            }
            if (directPlayPlacement != null && directPlayPlacement.IsContentReady())
            {
                directPlayPlacement.ShowContent();
                adLoadingPanel.gameObject.SetActive(false);
                // Ends the coroutine here so the failure message below is not shown.
                yield break;
            }
            yield return new WaitForSeconds(1.0f);
        }

        // Reached only when none of the tries found ready content; the loading panel is hidden
        // before the failure popup is shown.
        adLoadingPanel.gameObject.SetActive(false);
        ShopPopupMessage.shopPopUpMessage = "Not ready for show ads.\nPlease try again later.";
        popupPanel.gameObject.SetActive(true);
    }

    void getCoinByAd()
    {
        popupPanel = GameObject.Find("GameManager").transform.Find("PopUpPanelCanvas/PopUpPanel");
        // Second check of the same gate HandleVideoComplete tests, so a direct call also pays at
        // most once per startTapjoyAd.
        if (adsCount >= 1)
        {
            return;
        }
        // Integer half of the high score, with a floor of 10: a maxTakeMoney of 35 gives 17, and
        // 15 gives 7, which is raised to 10.
        int rewardCoin = MoneyDisp.maxTakeMoney / 2;
        if (rewardCoin < 10)
        {
            rewardCoin = 10;
        }
        Debug.Log("Handle ads reward Coin added  [adsCount:" + adsCount);
        MoneyDisp.addMoney(rewardCoin, true);
        // Shows the change in MoneyDisp.money since startTapjoyAd, not rewardCoin, so the number
        // reflects whatever addMoney actually added.
        ShopPopupMessage.shopPopUpMessage = "YOU GOT \n" + (MoneyDisp.money - beforeCoin) + "Coins!\n(0.5-1.5 times of HighScore)";
        popupPanel.gameObject.SetActive(true);
        MoneyDisp.saveMoneys();
        Debug.Log("Handle adsCount +1  adsCount:" + adsCount);
        // Raising the gate after paying makes later video completions return early until
        // startTapjoyAd zeroes it again.
        adsCount++;
    }

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        // Started a content request.
    }

    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        // Failed to request content.
        Debug.LogWarning("Tapjoy Error:" + error);
    }

    public void HandlePlacementContentReady(TJPlacement placement)
    {
    }

    public void HandlePlacementContentShow(TJPlacement placement)
    {
    }

    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        // Content has been closed and your app will resume control.
    }

    // Video Notifications
    public void HandleVideoStart()
    {
    }

    public void HandleVideoError(string status)
    {
        // Received an error while attempting to play the video.
        ShopPopupMessage.shopPopUpMessage = "Error Status:" + status;
        // Uses the popupPanel found in Start or OnEnable, because this handler does not look it up
        // itself.
        popupPanel.gameObject.SetActive(true);
    }

    public void HandleVideoComplete()
    {
        
        Debug.Log("HandleVideoComplete  ads Count:" + adsCount);
        // Returns early for repeated completions after the reward has been paid, and for
        // completions that had no startTapjoyAd call before them.
        if (adsCount >= 1)
        {
            Debug.Log("Handle adsCount>=1  adsCount:" + adsCount);
            return;
        }
        // Give featured currency to the user.
        getCoinByAd();

    }


    // Update is called once per frame
    void Update()
    {

    }
}
