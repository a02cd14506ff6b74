/*
 * Shows native message boxes, yes/no dialogues and a rate-the-game prompt through static calls,
 * creating the Android component on first use. Each Show call stores its close callback on the
 * instance and then calls an L_ hook. The native side answers through private Android methods that
 * route to the C_ methods, which fire the stored callback. The rate prompt keeps a rated flag and
 * a request count in PlayerPrefs to limit how often it appears. The local notification calls only
 * log.
 */
using UnityEngine;
using System;

public class CALVAVEX_Messages : MonoBehaviour {

    /// <summary>
    /// Rated and DontRate both mark the game as rated in C_RateGameResponse; AskAgainLater clears
    /// that mark.
    /// </summary>
    public enum RateResponse { Rated, AskAgainLater, DontRate };

    protected static CALVAVEX_Messages Instance;


    /// <summary>
    /// Each kind keeps only the callback from the latest Show call, so a second message shown
    /// before the first closes takes over its callback.
    /// </summary>
    private Action onMessageClosed;
    private Action<bool> onDialogueClosed;
    private Action<RateResponse> onRateGameClosed;

    /// <summary>
    /// PlayerPrefs key holding 1 once the player has rated or refused; that value blocks the rate
    /// prompt unless ignoreAlreadyRated is passed.
    /// </summary>
    private static string gameRatedStorage = "CALVAVEX_Messages_Rated";
    /// <summary>
    /// PlayerPrefs key counting the rate prompts requested, compared against maxRatingRequests.
    /// </summary>
    private static string gameRateCountStorage = "CALVAVEX_Messages_RateCount";

    /// <summary>
    /// With the default 3, a stored count of 3 makes the fourth ShowRateGameMessage return false
    /// unless ignoreMaxRequests is set.
    /// </summary>
    public static int maxRatingRequests = 3;

    /// <summary>
    /// Creates the component on first use, then runs L_Initialise before L_SetUpCallbacks. If
    /// creation fails, Instance stays null and the next call tries again.
    /// </summary>
    static void Init()
    {
        if(Instance == null)
        {
            Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Messages_Android>();

            if(Instance == null)
            {
                if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
                    Debug.Log("CALVAVEX Messages: Instantiation failed");
            }
            else
            {
                Instance.L_Initialise();
                Instance.L_SetUpCallbacks();
            }
        }
    }

    public static void ShowMessage (string title, string body, string closeButton = "Close", Action messageClosed = null)
    {
        if (Instance == null)
            Init();

        Instance.onMessageClosed = messageClosed;
        Instance.L_ShowMessage(title, body, closeButton);
    }

    public static void ShowDialogue (string title, string body, string positiveButton = "Yes", string negativeButton = "No", Action<bool> dialogueClosed = null)
    {
        if (Instance == null)
            Init();

        Instance.onDialogueClosed = dialogueClosed;
        Instance.L_ShowDialogue(title, body, positiveButton, negativeButton);
    }

    /// <summary>
    /// Returns false when the rated flag or the request limit blocks the prompt; otherwise it
    /// returns whatever the platform hook reports.
    /// </summary>
    public static bool ShowRateGameMessage (string title, string body, bool ignoreMaxRequests = false, bool ignoreAlreadyRated = false,  Action<RateResponse> ratingResponse = null)
    {
        if (Instance == null)
            Init();

        if(!ignoreAlreadyRated && PlayerPrefs.GetInt(gameRatedStorage, 0) == 1)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Messages: Rate Game - Game already rated\nSet <forceEvenIfRated> to allow more rating requests");

            return false;
        }

        if(!ignoreMaxRequests && PlayerPrefs.GetInt(gameRateCountStorage, 0) >= maxRatingRequests)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
                Debug.Log("CALVAVEX Messages: Rate Game - Greater than " + maxRatingRequests + " requests have been made\nSet <forceEvenIfRated> to allow more rating requests");

            return false;
        }
        else if(ignoreAlreadyRated)
        {
            // Reached only after the limit check passes; the platform hook is asked to reset its
            // rate-prompt state before the prompt is shown again.
            Instance.L_ResetRateGame();
        }

        // The count grows before the prompt is shown, so every allowed request counts toward the
        // limit however the player answers.
        PlayerPrefs.SetInt(gameRateCountStorage, PlayerPrefs.GetInt(gameRateCountStorage, 0) + 1);

        Instance.onRateGameClosed = ratingResponse;
        return Instance.L_ShowRateGameMessage(title, body);
    }

    /// <summary>
    /// Only logs; no notification is scheduled.
    /// </summary>
    public static void ShowLocalNotification (string title, string bodyText, int delaySeconds, string tickerText = "", string returnString = "", int returnInt = -1)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX Messages: Show Notification - Local notifications not implemented yet");
    }

    public static void CancelNotification (string title)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX Messages: Cancel Notification - Local notifications not implemented yet");
    }

    public static void WasAppStartedFromNotification(Action<string, int> callback)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX Messages: Opened From Notification - Local notifications not implemented yet");
    }

    protected void C_MessageClosed()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Messages: Message Closed");

        if (onMessageClosed != null)
            onMessageClosed();
    }

    protected void C_DialogueConfirmed()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Messages: Dialogue Confirmed");

        if (onDialogueClosed != null)
            onDialogueClosed(true);
    }

    protected void C_DialogueCancelled()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Messages: Dialogue Cancelled");

        if (onDialogueClosed != null)
            onDialogueClosed(false);
    }

    protected void C_RateGameResponse (RateResponse response)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose)
            Debug.Log("CALVAVEX Messages: Rate Game Response - " + Enum.GetName(typeof(RateResponse), response));

        // The request count is not touched here, so a rated game stays blocked by the flag, and an
        // ask-later answer still counts toward the limit.
        PlayerPrefs.SetInt(gameRatedStorage, response == RateResponse.AskAgainLater ? 0 : 1);

        if (onRateGameClosed != null)
            onRateGameClosed(response);
    }

    protected virtual void L_Initialise ()
    {

    }

    protected virtual void L_SetUpCallbacks()
    {

    }

    protected virtual void L_ShowMessage (string title, string body, string closeButton)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Show Message - No Plugin");
    }

    protected virtual void L_ShowDialogue (string title, string body, string positiveButton, string negativeButton)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Show Dialogue - No Plugin");
    }

    protected virtual bool L_ShowRateGameMessage (string title, string body)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Show Rate Game Message - No Plugin");

        return false;
    }

    protected virtual void L_ResetRateGame()
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Info)
            Debug.Log("CALVAVEX IAP: Reset Rate Game Message - No Plugin");
    }
}

/// <summary>
/// Android stubs, but for messages and dialogues, which are passed to the game's Android activity.
/// The private methods are native callbacks and use the dialogue state stored by the last Show call.
/// </summary>
public class CALVAVEX_Messages_Android : CALVAVEX_Messages
{

    /// <summary>
    /// Records whether the last Show call was a two-button dialogue, so the shared alert callbacks
    /// know which C_ method to fire.
    /// </summary>
    bool isDialogue;
    /// <summary>
    /// Label of the positive button, matched against the label Java sends back.
    /// </summary>
    string dialoguePositiveButton;
    AndroidJavaObject activity;
    protected override void L_Initialise()
    {

    }

    protected override void L_SetUpCallbacks()
    {
        // Init calls L_Initialise before this, so the activity is not yet available there.
        activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }


    protected override void L_ShowMessage(string title, string body, string closeButton)
    {
        isDialogue = false;
        // The message form passes one button label, and the dialogue form below passes two.
        activity.Call("showAlert", title, body, closeButton, gameObject.name);
    }


    protected override void L_ShowDialogue(string title, string body, string positiveButton, string negativeButton)
    {
        isDialogue = true;
        dialoguePositiveButton = positiveButton;
        activity.Call("showAlert", title, body, positiveButton, negativeButton, gameObject.name);
    }


    protected override bool L_ShowRateGameMessage (string title, string body)
    {
        return true;
    }

    protected override void L_ResetRateGame()
    {

    }

    private void AndroidAlertConfirmed(string button)
    {
        if (isDialogue)
        {
            // Dialogue buttons are told apart by label: with 'Yes' and 'No', a reply of 'No' or
            // any other text counts as cancelled.
            if (button == dialoguePositiveButton)
                C_DialogueConfirmed();
            else
                C_DialogueCancelled();
        }
        else
        {
            C_MessageClosed();
        }

    }

    private void AndroidAlertCancelled()
    {
        // A cancel closes a message or counts as a negative dialogue answer.
        if (isDialogue)
            C_DialogueCancelled();
        else
            C_MessageClosed();
    }

    private void AndroidReviewConfirmed()
    {
        // Each of the three review callbacks maps to one RateResponse and so sets the rated flag
        // through C_RateGameResponse.
        C_RateGameResponse(RateResponse.Rated);
    }

    private void AndroidReviewLater()
    {
        C_RateGameResponse(RateResponse.AskAgainLater);
    }

    private void AndroidReviewRejected()
    {
        C_RateGameResponse(RateResponse.DontRate);
    }
}
