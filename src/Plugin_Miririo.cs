/*
 * Bridge from the loader scene to the Android side. The first instance connects to the activity,
 * reads the app MD5, the SIM key and the channel, and starts Server_Miririo's settings load; the
 * rest pass purchases, ads, sharing, QQ/WeChat sign-in and exit on to the activity.
 */
using UnityEngine;

public class Plugin_Miririo
{
	public static AndroidJavaObject _plugin;
	private static Plugin_Miririo sInstance;

	public static string SaveAppMD5 = string.Empty;
	public static string SimKey = string.Empty;
	public static string MD5March = string.Empty;

	public static bool isQQlogin = false;
	public static bool iswechatlogin = false;
	public static bool isdiffQQlogin = false;
	public static bool isdiffwechatlogin = false;
	public static bool isLoginSuccessful = false;

	public Plugin_Miririo()
	{
		if (_plugin == null)
		{
			_plugin = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			SaveAppMD5 = _plugin.Call<string>("getAppMD5");
			MD5March = SaveAppMD5;
			SimKey = _plugin.Call<string>("getSimKey");
			Server_Miririo.Instance.CurrentChannel = _plugin.Call<string>("getChannel");
			Server_Miririo.IsServerGoing = true;
		}
	}

	public static Plugin_Miririo Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new Plugin_Miririo();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// The answer of the payment SDK is shown on the test panel.
	/// </summary>
	public void Buy(string pid, bool isSDKpay)
	{
		DebugCanvas.resultstring = pid + ":" + _plugin.Call<string>("pay", pid, isSDKpay);
	}

	public void SharePNG(string path, bool b)
	{
		_plugin.Call("sharePNG", path, b);
	}

	public void Exit(bool isSDKpay)
	{
		_plugin.Call("exit", isSDKpay);
	}

	public void TencentAccount(string account)
	{
		_plugin.Call("tencentAccount", account);
	}

	/// <summary>
	/// kind: 0 visitor, 1 WeChat, 2 QQ.
	/// </summary>
	public void TencentLogin(int kind)
	{
		isLoginSuccessful = _plugin.Call<bool>("tencentLogin", kind);
		iswechatlogin = isLoginSuccessful && kind == 1;
		isQQlogin = isLoginSuccessful && kind == 2;
	}

	public void TencentLoginOut()
	{
		_plugin.Call("tencentLogout");
		isLoginSuccessful = isQQlogin = iswechatlogin = false;
	}

	public void show_insert()
	{
		_plugin.Call("showAd", "insert");
	}

	public void show_banner()
	{
		_plugin.Call("showAd", "banner");
	}

	public void show_push()
	{
		_plugin.Call("showAd", "push");
	}

	public void show_video()
	{
		_plugin.Call("showAd", "video");
	}

	/// <summary>
	/// The player types a gift code on the Android side; the server checks it.
	/// </summary>
	public static void Exchange()
	{
		string code = _plugin.Call<string>("getExchangeCode");
		Server_Miririo.Instance.StartCoroutine(Server_Miririo.Instance.Gift_GetPid(code));
	}
}
