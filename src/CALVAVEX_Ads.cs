/*
 * Fronts banner, interstitial and reward-video ads through one component instance whose virtual L_
 * methods a subclass can override; the base versions only log and report nothing cached. Init
 * creates that instance and wires its callbacks, then runs a coroutine that downloads a plain-text
 * config, applies its key:value settings to the static caps and provider weights, picks starting
 * providers and marks the wrapper initialised and connected. The public cache and show calls check
 * permission and caps, pick a provider by weighted random choice, store the caller's callbacks on
 * the instance and call the matching L_ method. The plugin reports back through the protected C_
 * methods, which fire the stored callbacks and, when caching fails, step sequentially through the
 * providers (the waterfall). The caching timestamps are shared between the cache calls and these
 * callbacks as an in-progress guard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class CALVAVEX_Ads : MonoBehaviour
{
    public static bool useChartboost = true;
    #region Fields
    /// <summary>
    /// The single component that every static call goes through. Most static methods dereference it
    /// without a check, so Init must have created it before any of them is used.
    /// </summary>
    protected static CALVAVEX_Ads Instance;

    /// <summary>
    /// Decides whether Init starts the config download. It is static and only ever cleared, never
    /// set back to true.
    /// </summary>
    private static bool checkAds = true;
    /// <summary>
    /// Stays false until the config sets showads to true or contains the android key. Init resets
    /// it on every call.
    /// </summary>
    private static bool serverAllowsAds;
    /// <summary>
    /// The game's own switch, set through SetAdsEnabled and read only by CanShowAds.
    /// </summary>
    private static bool gameAllowsAds = true;

    #region Interstitials
    /// <summary>
    /// Defines the order of used ad providers for interstitial ads, and their frequency
    /// </summary>
    protected static KeyValuePair<string, int>[] interstitialProviders;
    /// <summary>
    /// Index into interstitialProviders, or -1 when no provider with a nonzero weight exists.
    /// </summary>
    private static int currentInterstitialAdProvider;
    /// <summary>
    /// Counts sequential fallbacks since the last fresh provider pick. Each new cache or show chain
    /// resets it to 0, and it is capped at Length - 1.
    /// </summary>
    private static int interstitialWaterfallAttempts;
    public static bool AttemptWaterfallOnAds = true;
    /// <summary>
    /// Time.unscaledTime when the current caching chain started. -1000 means idle, so the
    /// 300-second test passes at once: at time 0, 0 - (-1000) = 1000 &gt; 300.
    /// </summary>
    private static float cachingInterstitials = -1000;
    public static bool autoCacheInterstitials = true;

    /// <summary>
    /// Capped shows need the counter to exceed this value. With 5, calls one to five after a reset
    /// are refused and the sixth shows. A value of 0 or less lets every call through.
    /// </summary>
    public static int ShowInterstitialFrequency = 5;
    /// <summary>
    /// Incremented on every ShowInterstitial call, including uncapped ones, so uncapped shows also
    /// count toward the next capped one.
    /// </summary>
    private static int ShowInterstitialFrequencyCounter = 0;
    /// <summary>
    /// Minimum minutes between capped interstitials. A value of 0 or less disables the check.
    /// </summary>
    public static float ShowInterstitialTimeLimit = -1;
    /// <summary>
    /// Defaults to DateTime.MinValue, so the first time check always passes.
    /// </summary>
    private static DateTime lastInterstitialTime;
    /// <summary>
    /// Minimum score for a capped interstitial. A value of 0 or less disables the check.
    /// </summary>
    public static float ShowInterstitialScoreLimit = -1;
    #endregion

    #region Reward Videos
    /// <summary>
    /// Defines the order of used ad providers for reward videos, and their frequency
    /// </summary>
    protected static KeyValuePair<string, int>[] rewardVideoProviders;
    /// <summary>
    /// Index into rewardVideoProviders, or -1 when none is usable.
    /// </summary>
    private static int currentRewardVideoProvider;
    private static int rewardVideoWaterfallAttempts;
    /// <summary>
    /// Same idle/in-progress encoding as cachingInterstitials.
    /// </summary>
    private static float cachingRewardVideos = -1000;
    /// <summary>
    /// Amount of minutes between reward videos
    /// </summary>
    public static float rewardVideoCooldownTime = 30;
    /// <summary>
    /// Saved to PlayerPrefs as a string whenever a reward video is shown, and read back in Init, so
    /// the cooldown survives a restart.
    /// </summary>
    private static DateTime lastRewardTime;
    #endregion
    #endregion
    #region Properties

    /// <summary>
    /// Set only when the config coroutine finishes, whether or not the download succeeded.
    /// </summary>
    public static bool IsInitialised { get; private set; }
    /// <summary>
    /// Set by C_ConnectionSucceeded and cleared by C_ConnectionFailed.
    /// </summary>
    public static bool IsConnected { get; private set; }

    /// <summary>
    /// Returns true if the game is ready to show ads
    /// </summary>
    public static bool CanShowAds { get { return IsInitialised && IsConnected && serverAllowsAds && gameAllowsAds; } }

    /// <summary>
    /// Prints the four CanShowAds flags in the order they are checked. For example, "True True
    /// False True" means only the server permission is missing.
    /// </summary>
    public static String PrintDets()
    {
        return IsInitialised + " " + IsConnected + " " + serverAllowsAds + " " + gameAllowsAds;
    }

    /// <summary>
    /// Returns true if the last caching instruction started more than 5 minutes ago.
    /// </summary>
    private static bool hascachingInterstitialsTimedout { get { return (Time.unscaledTime - cachingInterstitials > 300); } }
    /// <summary>
    /// The same five-minute rule as above, applied to the reward-video caching timestamp.
    /// </summary>
    private static bool hascachingRewardVideosTimedout { get { return (Time.unscaledTime - cachingRewardVideos > 300); } }
    /// <summary>Returns the key used to refer to which interstitial ad provider was last cached</summary>
    protected static string GetCurrentInterstitialProvider { get { if (currentInterstitialAdProvider < 0 || currentInterstitialAdProvider >= interstitialProviders.Length) return string.Empty; return interstitialProviders[currentInterstitialAdProvider].Key; } }
    /// <summary>Returns the key used to refer to which reward video ad provider was last cached</summary>
    protected static string GetCurrentRewardVideoProvider { get { if (currentRewardVideoProvider < 0 || currentRewardVideoProvider >= rewardVideoProviders.Length) return string.Empty; return rewardVideoProviders[currentRewardVideoProvider].Key; } }
    #endregion
    #region Init Function
    /// <summary>
    /// The call order matters. Flags are reset, the reward time is restored, the instance is
    /// created, callbacks are stored, L_SetUpCallbacks runs before L_Initialise, and then the
    /// config download starts. The connection result reaches connectionResults later, through
    /// C_ConnectionSucceeded.
    /// </summary>
    public static void Init(string serverUrl, bool automaticallyCacheInterstitials, string[] pluginIDs, System.Action<bool> connectionResults = null, System.Func<bool> crossPromoAllowedToReopen = null, System.Action<bool> crossPromotionPanel = null)
    {
        // Without this reset, a repeated Init would keep the old server permission until the new
        // config arrives.
        serverAllowsAds = false;
        IsConnected = false;

        // Obtain last reward time, that way if the game is shut down while playing a reward video, the timer reflects this shutdown
        string storedLastReward = PlayerPrefs.GetString("CALVAVEX_Ads_lastrewardtime", string.Empty);
        // An empty value means no reward was ever shown, so MinValue puts the cooldown already in
        // the past. The stored text comes from DateTime.ToString and is read back with
        // DateTime.Parse, so a malformed value throws here.
        if (storedLastReward == string.Empty) lastRewardTime = DateTime.MinValue;
        else lastRewardTime = DateTime.Parse(storedLastReward);

        // The instance is created only once; later Init calls reuse it and only rewire its
        // callbacks.
        if (Instance == null)
            Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Ads_Android>();
        // On failure the wrapper stays uninitialised and checkAds is cleared, so no config
        // download starts.
        if (Instance == null)
        {
            Log(LogType.Error, "Instantiation failed");
            IsInitialised = false;
            checkAds = false;
        }
        else
        {
            // Set Callback listeners
            autoCacheInterstitials = automaticallyCacheInterstitials;
            // C_ConnectionSucceeded and C_ConnectionFailed fire this callback later.
            Instance.onConnected = connectionResults;
            // The cross-promotion hooks are handed straight to CALVAVEX_CrossPromotion.
            CALVAVEX_CrossPromotion.CrossPromotionPanelActive = crossPromotionPanel;
            CALVAVEX_CrossPromotion.CrossPromotionPanelAllowedToOpen = crossPromoAllowedToReopen;
            // Set UP

            Instance.L_SetUpCallbacks();

            // Initialise
            Instance.L_Initialise(pluginIDs); // Automatically finished by plugins callbacks
        }

        // checkAds is only cleared when instantiation failed; with no instance there is nothing to
        // connect.
        if (checkAds)
            Instance.StartCoroutine(Instance.CheckAdConfigServer(serverUrl)); // Automatically finished by Config server completion
        else if (Instance != null)
            Instance.C_ConnectionSucceeded();
    }

    /// <summary>
    /// Change this to disable/enable ads from code
    /// </summary>
    public static void SetAdsEnabled(bool adsEnabled)
    {
        // This only affects CanShowAds. Reward-video caching and showing check just initialisation
        // and connection, so this switch does not block them.
        gameAllowsAds = adsEnabled;
    }
    #endregion

    #region Banner Functions
    /// <summary>
    /// bannerID is -1 until something assigns it, and nothing in this class does. Here, therefore,
    /// every call goes to L_CreateBanner.
    /// </summary>
    public static void ShowBanner()
    {
        Debug.LogError("SHOW BANNER " + Instance.bannerID);
        Log(LogType.L3, "Trying to show ads");
        if (!CanShowAds) { Log(LogType.L3, "Ads disabled"); return; } // Ads not allowed to show

        // On first attempt, create banner...
        if (Instance.bannerID == -1)
            Instance.L_CreateBanner();
        // Otherwise, just call Show Banner
        else
            Instance.L_ShowBanner();
    }
    /// <summary>
    /// Checks only IsInitialised, not CanShowAds, so a banner can still be hidden or destroyed
    /// after ads have been disabled. When destroy is true, L_DestroyBanner is called instead of
    /// L_HideBanner.
    /// </summary>
    public static void HideBanner(bool destroy = false)
    {
        if (!IsInitialised)
        {
            Log(LogType.L3, "Cannot Hide banner. Ads wrapper not initialised");
            return;
        }
        if (Instance.bannerID == -1)
        {
            Log(LogType.L3, "Cannot Hide banner. Banner does not exist");
            return;
        }

        if (destroy)
            Instance.L_DestroyBanner();
        else
            Instance.L_HideBanner();
    }
    #endregion
    #region Interstitial Functions
    public static void CacheInterstitial(Action<bool> cachingCompleted = null)
    {
        // Check if ads are allowed to be shown
        if (!CanShowAds) { Log(LogType.L3, "Ads disabled"); if (cachingCompleted != null) cachingCompleted(false); return; } 
        // Check if second interstitial caching chain has been called
        if (!hascachingInterstitialsTimedout) { Log(LogType.L3, "Cache interstitial - Caching in progress. Timeout: " + (Time.unscaledTime - cachingInterstitials)); return; }
        // Check if interstitial is already cached
        if (IsInterstitialCached()) { Log(LogType.L3, "Cache interstitial - Already Cached"); if (cachingCompleted != null) cachingCompleted(true); return; }

        // Get next provider for interstitial ads
        GetNextRandomAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
        // Returns without invoking cachingCompleted, as does the in-progress branch above. Callers
        // cannot rely on the callback firing.
        if (currentInterstitialAdProvider == -1) { Log(LogType.L3, "Cache Interstitial Error - No Interstitial ad providers defined"); return; }
        // Resetting the count gives the waterfall its full Length - 1 retries for this new chain.
        interstitialWaterfallAttempts = 0;

        // Setup caching Callbacks and push data
        cachingInterstitials = Time.unscaledTime;
        // Overwrites any earlier stored callback; only the most recent caller is notified.
        Instance.onInterstitialCached = cachingCompleted;
        Instance.L_CacheInterstitial();
    }
    public static bool IsInterstitialCached()
    {
        // The base implementation always returns false.
        return Instance.L_IsInterstitialCached();
    }
    /// <param name="lastScore"> Set this to your last score. If set to less than 0, this parameter is ignored </param>
    public static void ShowInterstitial(bool complyWithAdFrequency, float lastScore = -1, Action<bool> interstitialResults = null, Action interstitialOpened = null)
    {
        // Check if ads are allowed to be shown
        if (!CanShowAds) { Log(LogType.L3, "Ads disabled"); if (interstitialResults != null) interstitialResults(false); return; }

        // Frequency Control
        ShowInterstitialFrequencyCounter++;
        // All three gates must pass for a capped show. Any refusal calls
        // interstitialResults(false) and returns before reaching the plugin.
        if (complyWithAdFrequency)
        {
            if (ShowInterstitialFrequency <= 0 || ShowInterstitialFrequencyCounter > ShowInterstitialFrequency)
            {
                // For example, with a limit of 3 and the last show 2 minutes ago, the call is
                // refused; at 3 minutes or more it passes.
                if (ShowInterstitialTimeLimit <= 0 || (DateTime.UtcNow - lastInterstitialTime).TotalMinutes >= ShowInterstitialTimeLimit)
                {
                    // A score of 0 or less skips this gate. With a limit of 100, a score of 50 is
                    // refused and a score of 150 passes.
                    if (lastScore <= 0 || ShowInterstitialScoreLimit <= 0 || lastScore >= ShowInterstitialScoreLimit)
                    {
                        // The counter and the time are reset only when every gate passes.
                        ShowInterstitialFrequencyCounter = 0;
                        lastInterstitialTime = DateTime.UtcNow;
                    }
                    else { Log(LogType.L3, "Interstitials not ready to be shown - Score too low"); if (interstitialResults != null) interstitialResults(false); return; }
                }
                else { Log(LogType.L3, "Interstitials not ready to be shown - Time since last interstitial too short"); if (interstitialResults != null) interstitialResults(false); return; }
            }
            else { Log(LogType.L3, "Interstitials not ready to be shown - Wrong frequency"); if (interstitialResults != null) interstitialResults(false); return; }
        }
        // Get next provider for interstitial ads
        if (!IsInterstitialCached())
        {
            // When nothing is cached, a fresh random provider is picked before asking the plugin
            // to show.
            interstitialWaterfallAttempts = 0;
            GetNextRandomAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
            // Returns without calling interstitialResults when no provider is usable.
            if (currentInterstitialAdProvider == -1) { Log(LogType.L3, "Show Interstitial Error - No Interstitial ad providers defined"); return; }
        }
        // Setup caching Callbacks and push data
        cachingInterstitials = -1000;
        // This callback receives false when the ad is closed and true when it is pressed; see
        // C_InterstitialClosed and C_InterstitialPressed.
        Instance.onInterstitialClosed = interstitialResults;
        Instance.onInterstitialOpened = interstitialOpened;
        Instance.L_ShowInterstitial();
    }
    #endregion
    #region Reward Video Functions
    /// <summary>
    /// Unlike the interstitial path, this checks only initialisation and connection;
    /// serverAllowsAds and gameAllowsAds are ignored.
    /// </summary>
    public static void CacheRewardVideo(Action<bool> cachingCompleted = null)
    {
        // Check if ads are allowed to be shown
        if (!IsInitialised || !IsConnected) { Log(LogType.L3, "Ads not connected"); if (cachingCompleted != null) cachingCompleted(false); return; }
        // Check if second reward video caching chain has been called
        if (!hascachingRewardVideosTimedout) { Log(LogType.L3, "Cache Reward Video - Caching in progress. Timeout: " + (Time.unscaledTime - cachingRewardVideos)); return; }
        // Check if reward video is already cached
        if (IsRewardVideoCached()) { Log(LogType.L3, "Cache Reward Video - Already Cached"); if (cachingCompleted != null) cachingCompleted(true); return; }

        // Get next provider for reward video ads
        GetNextRandomAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
        // Returns without invoking cachingCompleted.
        if (currentRewardVideoProvider == -1) { Log(LogType.L3, "Cache Reward Video Error - No reward video ad providers defined"); return; }
        rewardVideoWaterfallAttempts = 0;

        // Setup caching Callbacks and push data
        cachingRewardVideos = Time.unscaledTime;
        // Overwrites any earlier stored callback.
        Instance.onRewardVideoCached = cachingCompleted;
        Instance.L_CacheRewardVideo();
    }
    public static bool IsRewardVideoCached()
    {
        return Instance.L_IsRewardVideoCached();
    }
    /// <summary>
    /// For example, with a cooldown of 30 and the last reward 10 minutes ago, this logs 20 minutes
    /// left and returns false. With lastRewardTime at MinValue, the difference is huge and the
    /// result is true.
    /// </summary>
    public static bool IsPastRewardVideoCooldown()
    {
        Debug.Log("Time till reward video: " + (rewardVideoCooldownTime - (DateTime.UtcNow - lastRewardTime).TotalMinutes) + " minutes");
        return (DateTime.UtcNow - lastRewardTime).TotalMinutes > rewardVideoCooldownTime;
    }
    public static void ShowRewardVideo(bool complyWithRewardCooldown = true, Action rewardCompleted = null, Action<bool> rewardClosed = null)
    {
        // Check if ads are allowed to be shown
        if (!IsInitialised || !IsConnected) { Log(LogType.L3, "Ads not connected"); if (rewardClosed != null) rewardClosed(false); return; }
        // Check if reward cooldown is observed
        if(complyWithRewardCooldown)
        {
            // The remaining minutes are rounded to the nearest whole number for the message only.
            if(!IsPastRewardVideoCooldown()) { Log(LogType.L3, "Reward cooldown not finished. Please wait " + Mathf.RoundToInt((float)(rewardVideoCooldownTime - (DateTime.UtcNow - lastRewardTime).TotalMinutes)) + " minutes"); if (rewardClosed != null) rewardClosed(false); return; }
        }
        // Get next provider for reward video ads
        if (!IsRewardVideoCached())
        {
            rewardVideoWaterfallAttempts = 0;
            GetNextRandomAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
            // Returns without calling rewardClosed when no provider is usable.
            if (currentRewardVideoProvider == -1) { Log(LogType.L3, "Show Reward Video Error - No reward video ad providers defined"); return; }
        }
        // Setup caching Callbacks and push data
        cachingRewardVideos = -1000;
        Instance.onRewardVideoCompleted = rewardCompleted;
        Instance.onRewardVideoClosed = rewardClosed;

        // The cooldown timer below starts as soon as the plugin is asked to show, before any
        // completion callback. An unfinished video therefore still starts the cooldown.
        Instance.L_ShowRewardVideo();

        // Timer stuff
        lastRewardTime = DateTime.UtcNow;
        // The format is culture-dependent text, which Init reads back with DateTime.Parse.
        PlayerPrefs.SetString("CALVAVEX_Ads_lastrewardtime", lastRewardTime.ToString());
    }
    #endregion
    #region Support Functions
    /// <summary>
    /// Error and L1 share the value 1, so errors print at the same level as L1 messages. L3
    /// messages need LogLevel 3 or higher.
    /// </summary>
    private enum LogType { Error = 1, L1 = 1, L3 = 3 }
    private static void Log(LogType level, string message)
    {
        if ((int)CALVAVEXWrappersCore.LogLevel >= (int)level)
            Debug.Log("CALVAVEX Ads: " + message);
    }
    /// <summary>
    /// Makes a weighted random pick. Weights are summed and randInt is drawn from 1 to sum, then
    /// each positive weight is subtracted in turn. For example, with A=3 and B=1: randInt 1 and 2
    /// give A, 3 gives B, and 4 passes the loop so the fallback returns A. If no positive weight is
    /// found, the result is -1.
    /// </summary>
    private static void GetNextRandomAdProvider(KeyValuePair<string, int>[] providers, ref int currentProvider)
    {
        if (providers == null) { Log(LogType.Error, "Cannot get random ad provider - No Providers Defined."); currentProvider = -1; return; }
        if (providers.Length == 0) { Log(LogType.Error, "Cannot get random ad provider - No Providers Defined."); currentProvider = -1; return; }
        // A single provider with a zero weight falls through. The sum is 0, the loop skips it, the
        // fallback finds nothing, and the result is -1.
        if (providers.Length == 1 && providers[0].Value != 0)
        {
            currentProvider = 0;
            Log(LogType.L3, "Got only ad provider: " + providers[currentProvider].Key);
            return;
        }
        // Add other provider frequencies
        int sum = 0;
        for (int i = 0; i < providers.Length; i++)
            sum += providers[i].Value;

        int randInt = UnityEngine.Random.Range(1, sum + 1);
        for (int i = 0; i < providers.Length; ++i)
        {
            // Skip if frequency value is 0
            if (providers[i].Value == 0) continue;
            if (randInt < providers[i].Value)
            {
                currentProvider = i;
                Log(LogType.L3, "Got random ad provider: " + providers[currentProvider].Key);
                return;
            }
            randInt -= providers[i].Value;
        }
        // Fallback if algorithm fails for any reason.
        for (int i = 0; i < providers.Length; ++i)
        {
            if (providers[i].Value != 0)
            {
                currentProvider = i;
                Log(LogType.L3, "Got random ad provider: " + providers[currentProvider].Key);
                return;
            }
        }

        Log(LogType.L3, "Cannot get random ad provider: Final fallback");
        currentProvider = -1;
    }
    /// <summary>
    /// Starts at the index after currentProvider, wraps around the array and returns the first
    /// positive weight. Starting from -1, the search begins at index 0. For example, with weights
    /// [0,5,5] and current 2, index 0 is skipped and 1 is returned. When only the current provider
    /// has a positive weight, the search comes back to it, and the failure callbacks treat that as
    /// a loop.
    /// </summary>
    private static void GetNextSequentialAdProvider(KeyValuePair<string, int>[] providers, ref int currentProvider)
    {
        if (providers == null) { Log(LogType.Error, "Cannot get sequential ad provider - No Providers Defined."); currentProvider = -1; return; }
        if (providers.Length == 0) { Log(LogType.Error, "Cannot get sequential ad provider - No Providers Defined."); currentProvider = -1; return; }
        if (providers.Length == 1 && providers[0].Value != 0)
        {
            currentProvider = 0;
            Log(LogType.L3, "Got only ad provider: " + providers[currentProvider].Key);
            return;
        }

        // Return the next provider starting at current index (+1), and looping around the array
        for (int i = 0; i < providers.Length; ++i)
        {
            // Return next provider with nonzero value
            if (providers[(currentProvider + i + 1) % providers.Length].Value > 0)
            {
                currentProvider = (currentProvider + i + 1) % providers.Length;
                Log(LogType.L3, "Got sequential ad provider: " + providers[currentProvider].Key);
                return;
            }
        }
        // Something went wrong
        Log(LogType.L3, "Cannot get sequential ad provider: Final fallback");
        currentProvider = -1;
    }
    #endregion
    #region Plugin's Callbacks
    /// <summary>
    /// Reached at the end of the config coroutine, or from Init when a download is skipped. Either
    /// way, onConnected receives true.
    /// </summary>
    protected void C_ConnectionSucceeded()
    {
        Log(LogType.L3, "Connection Succeded");
        IsConnected = true;
        if (onConnected != null)
            onConnected(true);
    }
    /// <summary>
    /// Clears IsConnected, so every later cache or show call refuses until a success is reported
    /// again.
    /// </summary>
    protected void C_ConnectionFailed(string error)
    {
        Log(LogType.L3, "Connection Failed - " + error);
        IsConnected = false;
        if (onConnected != null)
            onConnected(false);
    }

    #region Interstitial
    protected void C_InterstitialOpened()
    {
        Log(LogType.L3, "Interstitial Opened");
        if (onInterstitialOpened != null) onInterstitialOpened();
    }
    /// <summary>
    /// Clearing the timestamp lets the next CacheInterstitial call proceed instead of being treated
    /// as in progress.
    /// </summary>
    protected void C_InterstitialCached()
    {
        Log(LogType.L3, "Interstitial Cached");
        cachingInterstitials = -1000;
        if (onInterstitialCached != null) onInterstitialCached(true);
    }
    protected void C_InterstitialCacheFailed(string error)
    {
        // With 3 providers, retries are allowed while attempts < 2, so two more providers can be
        // tried after the first failure. With one provider, Length - 1 is 0 and the call aborts
        // immediately.
        if (AttemptWaterfallOnAds && interstitialWaterfallAttempts < interstitialProviders.Length - 1)
        {
            int prevProvider = currentInterstitialAdProvider;
            interstitialWaterfallAttempts++;
            GetNextSequentialAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
            // Reloop ALERT
            if (currentInterstitialAdProvider == prevProvider)
            {
                Log(LogType.Error, "Interstitial Cache Failed (" + interstitialProviders[prevProvider].Key + ") - " + error + "\nWaterfall returned to original provider. Aborting");
                cachingInterstitials = -1000;
                if (onInterstitialCached != null) onInterstitialCached(false);
            }
            else
            {
                Log(LogType.Error, "Interstitial Cache Failed (" + interstitialProviders[prevProvider].Key + ") - " + error + "\nWaterfall attempt: " + interstitialWaterfallAttempts + ". New Provider: " + interstitialProviders[currentInterstitialAdProvider].Key);
                // Refreshing the timestamp makes the 300-second guard measure from the latest
                // attempt.
                cachingInterstitials = Time.unscaledTime;
                L_CacheInterstitial();
            }
        }
        else
        {
            Log(LogType.Error, "Interstitial Cache Failed (" + interstitialProviders[currentInterstitialAdProvider].Key + ") - " + error + "\nAborting interstitial caching");

            cachingInterstitials = -1000;
            if (onInterstitialCached != null) onInterstitialCached(false);
        }
    }
    /// <summary>
    /// The argument means "pressed", so closing reports false. Each close also starts a new caching
    /// chain when auto-caching is on and ads are allowed.
    /// </summary>
    protected void C_InterstitialClosed()
    {
        Log(LogType.L3, "Interstitial Closed");
        if (onInterstitialClosed != null) onInterstitialClosed(false);
        // Request another full screen ad, is ads are allowed
        if (CanShowAds && autoCacheInterstitials)
            CacheInterstitial();
    }
    /// <summary>
    /// Reports true through the same callback used for closing, then caches the next ad as after a
    /// close.
    /// </summary>
    protected void C_InterstitialPressed()
    {
        Log(LogType.L3, "Interstitial Pressed (YAY!)");
        if (onInterstitialClosed != null) onInterstitialClosed(true);
        if (CanShowAds && autoCacheInterstitials)
            CacheInterstitial();
    }
    #endregion
    #region Reward Video
    protected void C_RewardVideoCached()
    {
        Log(LogType.L3, "Reward Video Cached");
        // Clearing the timestamp unblocks the next CacheRewardVideo call.
        cachingRewardVideos = -1000;
        if (onRewardVideoCached != null) onRewardVideoCached(true);
    }
    protected void C_RewardVideoCacheFailed(string error)
    {
        // The same waterfall rule as for interstitials, applied to the reward-video providers.
        if (AttemptWaterfallOnAds && rewardVideoWaterfallAttempts < rewardVideoProviders.Length - 1)
        {
            int prevProvider = currentRewardVideoProvider;
            rewardVideoWaterfallAttempts++;
            GetNextSequentialAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);
            // Reloop ALERT
            if (currentRewardVideoProvider == prevProvider)
            {
                Log(LogType.Error, "Reward Video Cache Failed (" + rewardVideoProviders[prevProvider].Key + ") - " + error + "\nWaterfall returned to original provider. Aborting");
                cachingRewardVideos = -1000;
                if (onRewardVideoCached != null) onRewardVideoCached(false);
            }
            else
            {
                Log(LogType.Error, "Reward Video Cache Failed (" + rewardVideoProviders[prevProvider].Key + ") - " + error + "\nWaterfall attempt: " + rewardVideoWaterfallAttempts + ". New Provider: " + rewardVideoProviders[currentRewardVideoProvider].Key);
                // Refreshes the in-progress timestamp for the new provider attempt.
                cachingRewardVideos = Time.unscaledTime;
                L_CacheRewardVideo();
            }
        }
        else
        {
            Log(LogType.Error, "Reward Video Cache Failed (" + rewardVideoProviders[currentRewardVideoProvider].Key + ") - " + error + "\nAborting reward video caching");

            cachingRewardVideos = -1000;
            if (onRewardVideoCached != null) onRewardVideoCached(false);
        }
    }
    protected void C_RewardVideoCompleted()
    {
        // This is the only place the reward callback fires. The cooldown was already started when
        // the video was requested.
        Log(LogType.L3, "Reward Video Completed (YAY!)");
        // Reward the player
        if (onRewardVideoCompleted != null) onRewardVideoCompleted();
    }
    protected void C_RewardVideoPressed()
    {
        Log(LogType.L3, "Reward Video Pressed");
        // Like interstitials, rewardClosed receives true for a press and false for a close.
        if (onRewardVideoClosed != null) onRewardVideoClosed(true);
    }
    protected void C_RewardVideoClosed()
    {
        Log(LogType.L3, "Reward Video Closed");
        if (onRewardVideoClosed != null) onRewardVideoClosed(false);
    }
    #endregion

    #region Ad servers & configs
    /// <summary>
    /// Each holds the callback from the most recent matching call; every new call replaces the old
    /// one.
    /// </summary>
    private System.Action<bool> onConnected, onInterstitialCached, onInterstitialClosed, onRewardVideoCached, onRewardVideoFailed, onRewardVideoClosed;
    private System.Action onInterstitialOpened, onRewardVideoCompleted;
    /// <summary>
    /// Expects lines of the form key:value. Spaces and double quotes are stripped and lines
    /// starting with // are skipped. For example, "adFrequency": 3 becomes adfrequency:3 and sets
    /// ShowInterstitialFrequency to 3. If the download fails, parsing is skipped but the wrapper is
    /// still marked initialised and connected with server permission false, so interstitials stay
    /// blocked while reward videos remain allowed.
    /// </summary>
    private IEnumerator CheckAdConfigServer(string url)
    {
        Log(LogType.L3, "Checking Config Server");
        WWW www = new WWW(url);
        yield return www;
        string file = string.Empty;
        // Only a response with no error that has finished is used; anything else leaves the text
        // empty.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
            file = www.text;

        if (!string.IsNullOrEmpty(file))
        {
            file = file.Replace(" ", string.Empty);
            file = file.Replace("\"", string.Empty);
            string[] lines = file.Split(new char[] { '\n' });
            string[] line = null;
            char[] splitter = new char[] { ':' };
            string bannerURL = string.Empty, linkURL = string.Empty;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("//"))
                    continue;

                // A limit of 2 splits at the first colon only, so a value that contains its own
                // colon stays intact.
                line = lines[i].Split(splitter, 2);

                // Only the key is lowercased. Boolean values are compared in lowercase, and
                // numbers are parsed as they are.
                line[0] = line[0].ToLower();
                // Master Settings
                if (line[0] == "showads") serverAllowsAds = (line[1].ToLower() == "true");
                else if (line[0] == "waterfall") AttemptWaterfallOnAds = (line[1].ToLower() == "true");
                // Interstitial Frequency Caps
                else if (line[0] == "adfrequency") ShowInterstitialFrequency = int.Parse(line[1]);
                else if (line[0] == "mintimebetweenads") ShowInterstitialTimeLimit = float.Parse(line[1]);
                else if (line[0] == "minplayerscore") ShowInterstitialScoreLimit = float.Parse(line[1]);
                // Reward Cooldown
                else if (line[0] == "rewardvideocooldown") rewardVideoCooldownTime = float.Parse(line[1]);
                // Cross Promotion
                else if (line[0] == "crosspromocooldown") CALVAVEX_CrossPromotion.hoursBetweenCrossPromoBanners = float.Parse(line[1]);
                // Interstitial Ad Frequency
                else if (line[0].EndsWith("interstitialfrequency"))
                {
                    // Stripping the suffix leaves the provider key. For example,
                    // FooInterstitialFrequency:4 sets weight 4 on the entry keyed foo. Only
                    // entries already in the array are updated, and their keys must be lowercase
                    // to match.
                    line[0] = line[0].Replace("interstitialfrequency", string.Empty);
                    if (!string.IsNullOrEmpty(line[0]) && line[0] != "chartboost")
                    {
                        for (int ip = 0; ip < interstitialProviders.Length; ++ip)
                        {
                            if (interstitialProviders[ip].Key == line[0])
                            {
                                interstitialProviders[ip] = new KeyValuePair<string, int>(line[0], int.Parse(line[1]));
                                Log(LogType.L3, "Interstitial Provider found - " + interstitialProviders[ip].Key + " = " + interstitialProviders[ip].Value);
                            }
                        }
                    }
                }
                // Reward Video Frequency
                else if (line[0].EndsWith("rewardfrequency"))
                {
                    // Follows the same rule as interstitial weights, but uses the rewardfrequency
                    // suffix and the reward-video array.
                    line[0] = line[0].Replace("rewardfrequency", string.Empty);
                    if (!string.IsNullOrEmpty(line[0]) && line[0] != "chartboost")
                    {
                        for (int rp = 0; rp < rewardVideoProviders.Length; ++rp)
                        {
                            if (rewardVideoProviders[rp].Key == line[0])
                            {
                                rewardVideoProviders[rp] = new KeyValuePair<string, int>(line[0], int.Parse(line[1]));
                                Log(LogType.L3, "Reward Provider found - " + rewardVideoProviders[rp].Key + " = " + rewardVideoProviders[rp].Value);
                            }
                        }
                    }
                }

                // Part of the chain above, so a frequency key stripped down to "android" is not
                // taken for this one; the game's own SetAdsEnabled switch is left as it is.
                else if (line[0] == "android")
                {
                    linkURL = line[1];
                    Debug.LogError("WINDOWS PHONE ADS DOWNLOADDATA");
                    serverAllowsAds = true;
                }

                if (line[0] == "image") bannerURL = line[1];
            }

            Log(LogType.L3, "Config Server Checked Successfully");
        }

        // Both indexes restart at -1, so the sequential pick chooses the first provider with a
        // positive weight, and a weight of 0 from the config keeps a provider out from the start.
        // Empty arrays leave the index at -1.
        currentInterstitialAdProvider = -1; GetNextSequentialAdProvider(interstitialProviders, ref currentInterstitialAdProvider);
        currentRewardVideoProvider = -1; GetNextSequentialAdProvider(rewardVideoProviders, ref currentRewardVideoProvider);

        // Set before C_ConnectionSucceeded so that onConnected already sees CanShowAds in its
        // final state.
        IsInitialised = true;
        C_ConnectionSucceeded();

        // Calls the plugin directly rather than going through CacheInterstitial. That leaves the
        // in-progress timestamp and the waterfall count as they were.
        if (CanShowAds && autoCacheInterstitials)
            L_CacheInterstitial();
    }
    #endregion

    #region Local Ad Functions to be replaced by Plugins
    /// <summary>
    /// The arrays are left empty rather than null, so provider picks return -1 instead of failing.
    /// A replacement must fill both arrays with lowercase keys and weights so that the config can
    /// adjust them.
    /// </summary>
    protected virtual void L_Initialise(params string[] pluginIDs)
    {
        interstitialProviders = new KeyValuePair<string, int>[0];
        rewardVideoProviders = new KeyValuePair<string, int>[0];
        Log(LogType.L1, "Initialised - No Plugin");
    }
    protected virtual void L_SetUpCallbacks()
    { }
    #region Banners
    /// <summary>
    /// The banner stubs only log; they neither create a banner nor change bannerID.
    /// </summary>
    protected virtual void L_CreateBanner()
    {
        Log(LogType.L3, "Create Banner - No Plugin");
    }
    protected virtual void L_ShowBanner()
    {
        Log(LogType.L3, "Show Banner - No Plugin");

    }
    protected virtual void L_HideBanner()
    {
        Log(LogType.L3, "Hide Banner - No Plugin");

    }
    protected virtual void L_DestroyBanner()
    {
        Log(LogType.L3, "Destroy Banner - No Plugin");
    }
    #endregion

    #region Interstitial
    protected virtual void L_CacheInterstitial()
    {
        Log(LogType.L3, "Cache Interstitial - No Plugin");
    }
    /// <summary>
    /// Returning false makes the show paths always pick a fresh provider first.
    /// </summary>
    protected virtual bool L_IsInterstitialCached()
    {
        Log(LogType.L3, "Is Interstitial Cached? - No Plugin");
        return false;
    }
    protected virtual void L_ShowInterstitial()
    {
        Log(LogType.L3, "Show Interstitial - No Plugin");
    }
    #endregion

    #region Reward Video
    protected virtual void L_CacheRewardVideo()
    {
        Log(LogType.L3, "Cache Reward Video - No Plugin");
    }
    /// <summary>
    /// Returning false has the same effect for reward videos.
    /// </summary>
    protected virtual bool L_IsRewardVideoCached()
    {
        Log(LogType.L3, "Is Reward Video Cached? - No Plugin");
        return false;
    }
    protected virtual void L_ShowRewardVideo()
    {
        Log(LogType.L3, "Show Reward Video - No Plugin");
    }
    #endregion
    #endregion
    #endregion

    #region Ad IDs
    /// <summary>
    /// -1 means no banner exists. ShowBanner uses it to choose between creating and showing, and
    /// HideBanner refuses to act while it is -1.
    /// </summary>
    protected int bannerID = -1;
    #endregion
}
