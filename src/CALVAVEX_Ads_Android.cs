/*
 * Drives the Android side of the ad wrapper: it stores the provider IDs, sets which interstitial
 * and reward providers exist, and turns each banner, cache and show request into a string command
 * sent to the current Unity activity. The provider the base class currently picks decides which
 * name goes to Java. Results come back from Java as calls to the private methods named for each
 * event, which turn Chartboost and InMobi events into the shared C_ callbacks. L_SetUpCallbacks
 * must run before any request, because it fetches the activity that every call uses.
 */
#pragma warning disable CS0162 // Disable 'unreachable code' warning - caused by debug macros, of which don't get stripped as they were in if statements

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Android ad provider wrapper; the native calls pass the requests to the ad SDKs on the Android
/// side, and the private Chartboost and InMobi methods forward provider results to the shared C_
/// callbacks.
/// </summary>
public class CALVAVEX_Ads_Android : CALVAVEX_Ads
{

    string adMobBannerID;
    string adMobInterstitialID;

    string chartboostID;
    string chartboostSignature;

    string inMobiBannerID;
    string inMobiInterstitialID;
    string inMobiRewardID;

    /// <summary>
    /// Handle to the current Unity activity that every banner and ad call goes through; it stays
    /// null until L_SetUpCallbacks runs.
    /// </summary>
    AndroidJavaObject activity;

    #region Subclass Implementations

    /// <summary>
    /// Takes the IDs in a fixed order: AdMob banner, AdMob interstitial, Chartboost ID, Chartboost
    /// signature, then InMobi banner, interstitial and reward. Any other count logs and returns
    /// before anything is stored. On success it replaces the base class's interstitial and reward
    /// provider lists with the Android pairs, so only those provider names reach the cache and show
    /// methods below.
    /// </summary>
    protected override void L_Initialise(params string[] pluginIDs)
    {
        if (pluginIDs.Length != 7)
        {
            Debug.Log("CALVAVEX Ads: Android Plugins Not Initialised\nRequires 7 parameters; adMobBannerID, adMobInterstitialID, chartboostID, chartboostSignature,inMobi banner ID, inMobi interstitial and inMobi reward ID");
            return;
        }

        //Store APP Ids/IDs in member variables for easier initialisation
        adMobBannerID = pluginIDs[0];
        adMobInterstitialID = pluginIDs[1];

        chartboostID = pluginIDs[2];
        chartboostSignature = pluginIDs[3];

        inMobiBannerID = pluginIDs[4];
        inMobiInterstitialID = pluginIDs[5];
        inMobiRewardID = pluginIDs[6];

        //Interstitial providers available on Android
        CALVAVEX_Ads.interstitialProviders = new KeyValuePair<string, int>[]
            {
                new KeyValuePair<string, int>("admob", 3),
                new KeyValuePair<string, int>("chartboost", 0)
            };

        //Reward video providers available on Android
        CALVAVEX_Ads.rewardVideoProviders = new KeyValuePair<string, int>[]
            {
                new KeyValuePair<string, int> ("chartboost", 0),
                new KeyValuePair<string, int> ("inmobi", 3)
            };

        if (CALVAVEX_Ads.useChartboost)
        {
        }

        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX Ads: Initialised - Android");
    }

    protected override void L_SetUpCallbacks()
    {
        // Looks up the running activity through UnityPlayer's static currentActivity field, the
        // usual way a Unity plugin reaches the Java object that hosts the game.
        activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

    }

    protected override void L_CreateBanner()
    {
        // bannerID is set to 1 before the create request and put back to -1 by L_DestroyBanner;
        // the Java side gets only the string command, not the ID.
        bannerID = 1;
        activity.Call("banner", "create");

    }

    protected override void L_ShowBanner()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Ads: Showing Banner");
        activity.Call("banner", "show");
    }

    protected override void L_HideBanner()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Ads: Hiding Banner");
        activity.Call("banner", "hide");
    }

    protected override void L_DestroyBanner()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Ads: Destroying Banner");
        activity.Call("banner", "destroy");

        bannerID = -1;
    }

    protected override void L_CacheInterstitial()
    {
        // Only the two provider names in the Android interstitial list are handled, and any other
        // name sends nothing. The GameObject name lets the Java side send its results back to this
        // object's callback methods.
        if (CALVAVEX_Ads.GetCurrentInterstitialProvider == "admob")
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Ads: Caching Interstitial - AdMob");
            activity.Call("cacheAd", "interstitial", "admob", gameObject.name);
        }
        else if (useChartboost && CALVAVEX_Ads.GetCurrentInterstitialProvider == "chartboost")
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Ads: Caching Interstitial - Chartboost");
            activity.Call("cacheAd", "interstitial", "chartboost", gameObject.name);
        }
    }

    protected override void L_ShowInterstitial()
    {
        if (CALVAVEX_Ads.GetCurrentInterstitialProvider == "admob")
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Ads: Showing Interstitial - AdMob");
            activity.Call("showCachedAd", "interstitial", "admob", gameObject.name);
        }
        else if (useChartboost && CALVAVEX_Ads.GetCurrentInterstitialProvider == "chartboost")
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Ads: Showing Interstitial - Chartboost");
            activity.Call("showCachedAd", "interstitial", "chartboost", gameObject.name);
        }
    }

    protected override bool L_IsInterstitialCached()
    {
        // Asks Java about the current provider without the useChartboost check or the object name
        // that the cache and show calls use.
        return activity.Call<bool>("isAdCached", "interstitial", CALVAVEX_Ads.GetCurrentInterstitialProvider);
    }

    protected override void L_CacheRewardVideo()
    {
        // Chartboost is handled only when useChartboost is set; with it off, a 'chartboost'
        // provider falls through to the InMobi test and nothing is sent.
        if (CALVAVEX_Ads.useChartboost && CALVAVEX_Ads.GetCurrentRewardVideoProvider == "chartboost")
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Ads: Caching Reward Video - Chartboost");
            activity.Call("cacheAd", "reward", "chartboost", gameObject.name);
        }
        else if (CALVAVEX_Ads.GetCurrentRewardVideoProvider == "inmobi")
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Ads: Caching Reward Video - InMobi");
            activity.Call("cacheAd", "reward", "inmobi", gameObject.name);
        }
    }

    protected override bool L_IsRewardVideoCached()
    {
        return activity.Call<bool>("isAdCached", "reward", CALVAVEX_Ads.GetCurrentRewardVideoProvider);
    }

    protected override void L_ShowRewardVideo()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Ads: Showing Reward Video - " + CALVAVEX_Ads.GetCurrentRewardVideoProvider);
        // Unlike caching, showing sends whatever provider name is current without filtering it.
        activity.Call("showCachedAd", "reward", CALVAVEX_Ads.GetCurrentRewardVideoProvider, gameObject.name);
    }


    //Callbacks from Java module - Must be named specifically
    private void ChartboostInterstitialCached(string location)
    {
        C_InterstitialCached();
    }

    private void ChartboostInterstitialCacheFailed (string location, string error)
    {
        // Folds the location into the failure text, so error 'No ad' at location 'Main' reaches
        // C_InterstitialCacheFailed as 'No ad (Main)'.
        C_InterstitialCacheFailed(error + " (" + location + ")");
    }

    private void ChartboostInterstitialComplete (string location, string completion)
    {
        // Only the exact completion string 'click' counts as a press; every other value, including
        // an empty one, is treated as a plain close.
        if (completion == "click")
            C_InterstitialPressed();
        else
            C_InterstitialClosed();
    }


    //Callbacks from Java module - Must be named specifically
    private void ChartboostRewardVideoCached (string location)
    {
        C_RewardVideoCached();
    }

    private void ChartboostRewardVideoCacheFailed (string location, string error)
    {
        C_RewardVideoCacheFailed(error + " (" + location + ")");
    }
    

    private void ChartboostRewardVideoComplete(int value)
    {
        // The int value from Java is ignored; any completion just raises C_RewardVideoCompleted.
        C_RewardVideoCompleted();
    }

    private void ChartboostRewardVideoClosed(string location, string completion)
    {
        /*
         * No way to differentiate between when a reward video is watched fully
         * and when the video is closed because the chartboost prompt is tapped.
         * The reward video is being flagged as complete, so a reward may not be
         * given when it should.
         */
        if (completion == "click")
            C_RewardVideoPressed();
        else
            C_RewardVideoClosed();
    }


    private void InMobiRewardVideoComplete(Dictionary<string, object> payload)
    {
        // The InMobi payload is not read; the event alone triggers the shared callback.
        C_RewardVideoCompleted();
    }

    private void InMobiRewardVideoPressed(Dictionary<string, object> payload)
    {
        C_RewardVideoPressed();
    }

    #endregion
}
