/*
 * Wraps the platform's achievement and leaderboard service behind static calls and keeps local
 * achievement and leaderboard records. Init and Login share one path that creates the Android
 * component once, replaces both record tables with empty ones, stores the connection callback and
 * calls L_SetUpCallbacks before L_Initialise. Login differs only in that it forces a sign-in.
 * Connection state is read through the L_IsConnected hook. On Android, a stored PlayerPrefs flag
 * can stop the automatic sign-in that Init would start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class CALVAVEX_ScoresAndAchievements : MonoBehaviour {

    public static bool IsInitialised { get; private set; } 

    protected static CALVAVEX_ScoresAndAchievements Instance;
    /// <summary>
    /// Achievement records keyed by ID; replaced by an empty table on every Init or Login.
    /// </summary>
    protected static Dictionary<string, AchievementData> achievements;
    protected static Dictionary<string, LeaderboardData> leaderboards;

    private System.Action<bool> onConnectionResult;
    private System.Action onLogoutResults;


    #region Static Wrappers

    public static void Init(Action<bool> connectionResults = null)
    {
        Init(false, connectionResults);
    }

    public static void Login (Action<bool> connectionResults = null)
    {
        Init(true, connectionResults);
    }


    static void Init(bool forceConnect, Action<bool> connectionResults = null)
    {
        if(Instance == null)
        {
            Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_ScoresAndAchievements_Android>();
        }

        // Both tables are rebuilt even when the component already exists, so records from any
        // earlier Init call are dropped.
        achievements = new Dictionary<string, AchievementData>();
        leaderboards = new Dictionary<string, LeaderboardData>();

        if (Instance == null)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                Debug.Log("CALVAVEX Achievements: Instantiation failed");

            IsInitialised = false;

            if (connectionResults != null)
                connectionResults(false);

            return;
        }

        Instance.onConnectionResult = connectionResults;
        Instance.L_SetUpCallbacks();
        Instance.L_Initialise(forceConnect);

        IsInitialised = true;
    }

    /// <summary>
    /// False before the first Init; after that the platform hook decides.
    /// </summary>
    public static bool IsConnected ()
    {
        if (Instance != null)
            return Instance.L_IsConnected();

        return false;
    }

    /// <summary>
    /// Logs the player out of current services (if logged in). Callback is always fired.
    /// </summary>
    /// <param name="logoutCallback">Called once the player is logged out.</param>
    public static void Logout(Action logoutCallback = null)
    {
        // When not connected, the callback fires at once and nothing is stored; otherwise it waits
        // in onLogoutResults for the platform.
        if(!IsConnected())
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Achievements: Logout Error - Already loged out");

            if (logoutCallback != null)
                logoutCallback();
            return;
        }

        Instance.onLogoutResults = logoutCallback;
        Instance.L_Logout();
    }

    public static bool IsAchievementUnlocked(string achievement)
    {
        return false;
    }

    /// <summary>
    /// Only a record that is hidden and still locked counts: hidden true with unlocked false gives
    /// true, and unlocking makes it false whatever the hide state. Unknown IDs, or no table yet,
    /// give false with a warning.
    /// </summary>
    public static bool IsAchievementHidden(string achievement)
    {
        if(achievements != null && achievements.ContainsKey(achievement))
        {
            return !achievements[achievement].isUnlocked && achievements[achievement].isHidden;
        }
        else
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warning)
                Debug.Log("CALVAVEX Achievements: Is Achievement Hidden Warning - No achievement defined: " + achievement);

            return false;
        }
    }

    public static void SubmitScore (string leaderboard, int newScore)
    {
    }

    #endregion

    #region Callbacks from native layer

    protected void C_ConnectionSuccessful ()
    {

    }

    protected void C_ConnectionFailed (string error)
    {
    }

    protected void C_LoggedOut()
    {
    }

    void C_ReconnectForAchievements(bool success)
    {
    }

    void C_ReconnectForLeaderboards(bool success)
    {
    }

    #endregion

    #region Methods to be overridden by plugins

    protected virtual void L_Initialise (bool forceLogin)
    {
    }

    protected virtual void L_SetUpCallbacks ()
    {
    }

    protected virtual bool L_IsConnected ()
    {
        return false;
    }

    /// <summary>
    /// Logout is overrided by platform plugins
    /// </summary>
    protected virtual void L_Logout()
    {
    }

    #endregion
}

/// <summary>
/// Holds one achievement's state; Unlock only ever sets the flag, and nothing here locks it again.
/// </summary>
public class AchievementData
{
    public string ID { get; private set; }
    public bool isUnlocked { get; private set; }
    public bool isHidden { get; private set; }
    public bool isIncremental { get; private set; }

    public AchievementData(string ID, bool unlocked, bool hidden, bool incremental = false)
    {
        this.ID = ID;
        this.isHidden = hidden; 
        this.isUnlocked = unlocked;
        this.isIncremental = incremental;
    }

    public void Unlock()
    {
        isUnlocked = true;
    }

    public void SetHideState(bool hidden)
    {
        this.isHidden = hidden;
    }
}

public class LeaderboardData
{
    public string ID { get; private set; }
    public int score { get; private set; }
    public bool positiveIsBetter { get; private set; }

    public LeaderboardData(string ID, bool positiveIsBetter)
    {
        this.ID = ID;
        this.positiveIsBetter = positiveIsBetter;
        // Starts at the worst possible score for its direction: int.MinValue when higher is
        // better, so a first score of 0 already beats it, and int.MaxValue otherwise.
        this.score = positiveIsBetter ? int.MinValue : int.MaxValue;
    }

    public void SetScore(int newScore)
    {
        // Overwrites the score without comparing it to the old value or to positiveIsBetter.
        score = newScore;
    }
}

public class CALVAVEX_ScoresAndAchievements_Android : CALVAVEX_ScoresAndAchievements
{
    /// <summary>
    /// Set when L_Initialise starts a sign-in attempt.
    /// </summary>
    private bool attemptingSilentSignin;

    #region Plugin Init and Setup

    /// <summary>
    /// A stored GPG_AutoSignin of 0 stops the automatic attempt only when forceLogin is false. A
    /// missing key reads as 1, and Login always passes true, so Login ignores the flag.
    /// </summary>
    protected override void L_Initialise(bool forceLogin)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Achievements: Initialisation - Polling Play services");

        //Check if player has logged out previously.
        //If so don't attempt to login since the caller didn't specifically ask too.
        if (!forceLogin && PlayerPrefs.GetInt ("GPG_AutoSignin", 1) == 0)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Achievements: Aborting authentication - Player doesn't want to be automatically logged in to GPGS (Player can still attempt to manually login)");

            return;
        }


        if(forceLogin || attemptingSilentSignin)
        {
            attemptingSilentSignin = true;
        }
        else
        {
            //Not forcing login and we are not already attempting to Sign In so attempt to sign in silently
            attemptingSilentSignin = true;
        }
    }

    protected override void L_SetUpCallbacks()
    {
    }

    #endregion
}
