/*
 * Drives a start screen by polling shared static state. Start hides the login and start buttons
 * and schedules LoadWords every half second. Update copies Server_Miririo progress and failure
 * values into labels each frame. Once progress reaches 100 it hides the wait blocker and shows
 * either the start button or the login buttons, depending on isTencentButton and the
 * Plugin_Miririo login flags. LoadWords animates the loading or update text with 0–3 dots and
 * replaces it with an error or outdated-version message when those flags are set. Button handlers
 * pass purchases, ads, sharing, login and exit to Plugin_Miririo, and JFPackage declares the
 * packet header and message structs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO;

/// <summary>
/// 子线程通讯消息包
/// </summary>
public class JFPackage
{
    /// <summary>
    /// 包结构
    /// 每个包的结构为 大小, id, sessionid
    /// </summary>
    #region PackageHead
    public struct head                            //包结构体
    {
        public uint nPackageSize;               //包长度，包括包头。
        public uint nMessageID;                //消息ID
        public int nSessionID;                 //会话ID
    }
    #endregion

    #region MessageDefine
    public struct MessageToServer
    {
        public uint id;
        public string nMessageID;
    }
    #endregion

    /// <summary>
    /// 最终消息包
    /// </summary>
    #region Meg structer define
    public struct Mesg
    {
        public head m_head;
        public MessageToServer m_MessageToServer;
    }
    /// <summary>
    /// Sequential layout with 8-byte packing keeps the fields in declaration order when marshalled;
    /// the only field is the private string h, set by the constructor.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct WorldPackage
    {
        private string h;
        public WorldPackage(string _h)
        {
            h = _h;
        }
    }
    #endregion
}


public class DebugCanvas : MonoBehaviour {
    public UnityEngine.UI.Text ResultText;
    public UnityEngine.UI.Text ResultText2;
    public UnityEngine.UI.Text ResultBuy;
    public UnityEngine.UI.Text SDKPay;

    public UnityEngine.UI.Text WaitBlockerTextButton;
    public UnityEngine.UI.Text WaitBlockerText;

    /// <summary>
    /// Static, so any code can set it, and ResultBuy shows the new value on the next Update.
    /// </summary>
    public static string resultstring = "无";

    /// <summary>
    /// Animation step for LoadWords, kept in 0–3: it sets how many dots follow the message and
    /// wraps from 4 back to 0.
    /// </summary>
    int point = 0;

    public GameObject PanelTestButton;
    public GameObject TencentButton;
    public GameObject WaitBlocker;
    public GameObject TouchToStartButton;
    public GameObject backgroud;
    public bool isPanelTestButton = false;
    public bool isTencentButton = false;
    /// <summary>
    /// Set by the SDKpay toggle and passed to every Buy call and to Exit; true matches the
    /// "SDKMode" label state.
    /// </summary>
    private bool isSDKpay = true;
    /// <summary>
    /// Stays true until the wait blocker is first hidden, so the non-login branch of Update shows
    /// the start button only once.
    /// </summary>
    private bool WaitBlockerLock = true;

    public static int ad = 0;


    #region 登录入口

    public Plugin_Miririo plugin = new Plugin_Miririo();
    /// <summary>
    /// Static, so the one-time login/start choice at 100% progress is made once per process, not
    /// once per instance.
    /// </summary>
    public static bool tencentbuttonlock = true;

    // Use this for initialization
    void Start () {
        // The path saved in PlayerPrefs is read only when that file exists; LoadImage resizes the
        // 1920x1080 texture to the image's own size, which the background then shows.
        if (File.Exists(PlayerPrefs.GetString("LoadPNGBackGround")))
        {

            Texture2D texture = new Texture2D(1920, 1080);
            texture.LoadImage(File.ReadAllBytes(PlayerPrefs.GetString("LoadPNGBackGround")));
            backgroud.GetComponent<RawImage>().texture = texture;
        }

        if (isPanelTestButton)
        {
            PanelTestButton.SetActive(true);
        }
        else
        {
            PanelTestButton.SetActive(false);
        }

        TencentButton.SetActive(false);


        TouchToStartButton.SetActive(false);


        // Runs immediately and then every 0.5 s, so the four-step dot cycle takes 2 seconds.
        InvokeRepeating("LoadWords", 0, 0.5f);
    }

	
	// Update is called once per frame
	void Update ()
    {


        // On Android the back key arrives as Escape; this call always passes true, whatever
        // isSDKpay is.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Plugin_Miririo.Instance.Exit(true);
                               
        }


        // Read every frame; for example, a progress of 42 shows "Progress:42%" and "42%".
        ResultText.text = "Progress:" + Server_Miririo.ServerProgress.ToString() + "%";
        WaitBlockerTextButton.text = Server_Miririo.ServerProgress.ToString() + "%";

        if(Server_Miririo.LoadFailed )
        {
            // Joins the failure number and word with colons after the error prefix; the label
            // keeps this text because it is never cleared here.
            ResultText2.text = "Progress:网络错误:" + Server_Miririo.LoadFailedNumber + ":"+ Server_Miririo.LoadFailedWord;
        }

        ResultBuy.text = resultstring;


        // Every branch below clears both WaitBlockerLock and tencentbuttonlock, so this block acts
        // at most once and the !isTencentButton block after it is then skipped.
        if (Server_Miririo.ServerProgress == 100 && isTencentButton)
        {
            if (tencentbuttonlock)
            {
                if (!Plugin_Miririo.isQQlogin && !Plugin_Miririo.iswechatlogin)
                {
                    TencentButton.SetActive(true);
                    WaitBlocker.SetActive(false);
                    WaitBlockerLock = false;
                    tencentbuttonlock = false;
                }
                else if (Plugin_Miririo.isdiffQQlogin || Plugin_Miririo.isdiffwechatlogin)
                {
                    TencentButton.SetActive(true);
                    WaitBlocker.SetActive(false);
                    WaitBlockerLock = false;
                    tencentbuttonlock = false;
               
                }

                else if (!Plugin_Miririo.isdiffQQlogin && !Plugin_Miririo.isdiffwechatlogin)
                {
                    TencentButton.SetActive(true);
                    WaitBlocker.SetActive(false);
                    WaitBlockerLock = false;
                    tencentbuttonlock = false;
                }

                else 
                {
                    TouchToStartButton.SetActive(true);
                    WaitBlocker.SetActive(false);
                    WaitBlockerLock = false;
                    tencentbuttonlock = false;
                }
            }
        }


        // Path for screens without login buttons: at 100% the blocker is hidden once and the start
        // button is shown.
        if (WaitBlockerLock && Server_Miririo.ServerProgress == 100 && !isTencentButton)
        {
            WaitBlocker.SetActive(false);
            WaitBlockerLock = false;

            TouchToStartButton.SetActive(true);

        }

        // When exactly one of the QQ/WeChat login flags is set, equal diff flags show the start
        // button, and the next block shows the login buttons when the diff flags differ. Both
        // blocks run every frame, so they override the choice made above.
        if (Plugin_Miririo.isQQlogin != Plugin_Miririo.iswechatlogin
            && Plugin_Miririo.isdiffQQlogin == Plugin_Miririo.isdiffwechatlogin
            )
        {
            ///交叉 active  touchtostart
            TouchToStartButton.SetActive(true);
            TencentButton.SetActive(false);
        }

        if (Plugin_Miririo.isQQlogin != Plugin_Miririo.iswechatlogin 
            && Plugin_Miririo.isdiffQQlogin != Plugin_Miririo.isdiffwechatlogin
            )
        {

            ///交叉 active  qqwxlogin
            TencentButton.SetActive(true);
            TouchToStartButton.SetActive(false);

        }

        // Latches true the first time either diff flag is seen; nothing in this class resets it.
        if (!isshowdiff)
        {
            if (Plugin_Miririo.isdiffQQlogin || Plugin_Miririo.isdiffwechatlogin)
            {
                isshowdiff = true;
            }
        }



        ////游戏开始
        if (Plugin_Miririo.isLoginSuccessful)
        {
            // Runs last in Update, so a successful login overrides any button state set earlier in
            // the same frame.
            TencentButton.SetActive(false);
            TouchToStartButton.SetActive(true);
        }
    }
    #endregion

    public void LoadWords()
    {
        // The plain loading text is used only when there is no failure word and no reload is
        // needed; otherwise the update message gets the dots.
        if (Server_Miririo.LoadFailedWord == string.Empty && Server_Miririo.Instance.ReloadresouceNeed == false)
        {
            if (point == 0)
            {
                WaitBlockerText.text = "加载中";
            }
            else if (point == 1)
            {
                WaitBlockerText.text = "加载中.";
            }
            else if (point == 2)
            {
                WaitBlockerText.text = "加载中..";
            }
            else if (point == 3)
            {
                WaitBlockerText.text = "加载中...";
            }
        }
        else
        {
            if (point == 0)
            {
                WaitBlockerText.text = "游戏更新，正在努力加载资源，请耐心等待";
            }
            else if (point == 1)
            {
                WaitBlockerText.text = "游戏更新，正在努力加载资源，请耐心等待.";
            }
            else if (point == 2)
            {
                WaitBlockerText.text = "游戏更新，正在努力加载资源，请耐心等待..";
            }
            else if (point == 3)
            {
                WaitBlockerText.text = "游戏更新，正在努力加载资源，请耐心等待...";
            }

        }

        // These checks run after the dot text and overwrite it; the outdated-version check is
        // last, so it wins when both apply.
        if (Server_Miririo.IsOnline == false || Server_Miririo.LoadFailed || Server_Miririo.LoadFailedWord!= string.Empty)
            WaitBlockerText.text = "网络出错，请联网重启T_T";

        if (Server_Miririo.IsOnlineUpdate == true)
            WaitBlockerText.text = "当前版本太久，请下载最新版本";


        point++;
        if (point == 4)
            point = 0;
    }

    /// <summary>
    /// Shared by the start and login handlers; WeChat and QQ login set it so that later presses
    /// return early.
    /// </summary>
    public static bool isbuttonpress = false;
    public static bool isshowdiff = false;
    /// <summary>
    /// /Deleted
    /// </summary>
    public void DeteleData()
    {
        PlayerPrefs.DeleteAll();
    }
    public void ShowShare()
    {
        ResultText2.text = "MD5:" + Plugin_Miririo.MD5March;
    }

    public void ShowAD()
    {
    }


    #region SDK付费

    public void SDKpay()
    {
        // Toggles by comparing the label text: "SDKMode" switches to carrier mode, and any other
        // text switches back to SDK mode.
        if ("SDKMode" == SDKPay.text)
        {
            SDKPay.text = "CarriersMode";
            isSDKpay = false;
        }
        else 
        {
            SDKPay.text = "SDKMode";
            isSDKpay = true;
        }
    }
    /// <summary>
    /// pid01–pid07 each create a new Plugin_Miririo and buy one fixed product id in the current
    /// isSDKpay mode.
    /// </summary>
    public void pid01()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Coin500", isSDKpay);
    }

    public void pid02()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Coin1500", isSDKpay);
    }

    public void pid03()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Coin4000", isSDKpay);
    }

    public void pid04()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Coin10000", isSDKpay);
    }

    public void pid05()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Moeny5", isSDKpay);
    }

    public void pid06()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Moeny6", isSDKpay);
    }

    public void pid07()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Buy("Moeny7", isSDKpay);
    }
    #endregion

    public void sharepicture(string path)
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        // Shares the given path with false as the second argument.
        plugin.SharePNG(path,false);
    }

    public void Exit()
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        plugin.Exit(isSDKpay);
    }


    #region Share SDK

    public void ScreenShare()
    {
        string imagePath = string.Empty;

        // Folder where the capture is expected: persistentDataPath on mobile, dataPath on the
        // Windows player, and the project root in the Windows editor. On other platforms imagePath
        // stays empty and becomes "/screencapture.png".
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            imagePath = Application.persistentDataPath;
        }
        /////win平台
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            imagePath = Application.dataPath;
        }
        /////win编辑器
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            imagePath = Application.dataPath;
            imagePath = imagePath.Replace("/Assets", "");
        }
        imagePath += "/screencapture.png";
        // An earlier capture is removed first, so CorSharePNG waits for this one. The screenshot
        // may not be on disk yet when this returns, so sharing is deferred to CorSharePNG, which
        // waits for the file.
        File.Delete(imagePath);
        Application.CaptureScreenshot("screencapture.png");
        StartCoroutine(CorSharePNG(imagePath));
    }
    #endregion


    #region TouchToStart 

    public void TouchToStart()
    {
        if (isbuttonpress == true)
            return;

        // Starts loading the scene named "Scene" in the background, then logs the four login flags
        // through PrintLocal.
        Application.LoadLevelAsync("Scene");
        PrintLocal("Plugin_Miririo.isQQlogin=" + Plugin_Miririo.isQQlogin + " Plugin_Miririo.iswechatlogin=" + Plugin_Miririo.iswechatlogin);
        PrintLocal("Plugin_Miririo.isdiffQQlogin=" + Plugin_Miririo.isdiffQQlogin + " Plugin_Miririo.isdiffwechatlogin=" + Plugin_Miririo.isdiffwechatlogin);
    }

    public void PrintLocal(string msg)
    {
    }

    /// <summary>
    /// Polls once per second until the file exists and then shares it with true; if the file never
    /// appears, the coroutine keeps waiting.
    /// </summary>
    IEnumerator CorSharePNG(string imagePath)
    {
        Plugin_Miririo plugin = new Plugin_Miririo();
        bool fileExists = System.IO.File.Exists(imagePath);
        while(fileExists ==false)
        {
            yield return new WaitForSeconds(1);
            fileExists = System.IO.File.Exists(imagePath);
        }
        plugin.SharePNG(imagePath, true);
        yield return null;
    }


    public void Login_Visitor()
    {
        if (isbuttonpress == true)
            return;

        // Guest login clears the account with an empty string, starts loading the scene, then
        // calls TencentLogin(0); it does not set isbuttonpress.
        Plugin_Miririo.Instance.TencentAccount(string.Empty);
        Application.LoadLevelAsync("Scene");
        plugin.TencentLogin(0);
    }
    public void Login_WeChat()
    {
        if (isbuttonpress == true)
            return;

        // The code passed is 1 here and 2 for QQ, and isbuttonpress is set only after the call
        // returns.
        plugin.TencentLogin(1);
        isbuttonpress = true;
    }
    public void Login_QQ()
    {
        if (isbuttonpress == true)
            return;

        plugin.TencentLogin(2);
        isbuttonpress = true;
    }

    public void Loginout()
    {
        plugin.TencentLoginOut();
    }
    #endregion


    /// <summary>
    /// Each ad button forwards to one show method on the shared plugin instance.
    /// </summary>
    public void ButtonADEvent0()
    {
        plugin.show_insert();
    }
    public void ButtonADEvent1()
    {
        plugin.show_banner();
    }
    public void ButtonADEvent2()
    {
        plugin.show_push();
    }
    public void ButtonADEvent3()
    {
        plugin.show_video();
    }

    public void ButtonExchange()
    {
        // Exchange is called on the Plugin_Miririo type itself, not through plugin.
        Plugin_Miririo.Exchange();
    }
}
