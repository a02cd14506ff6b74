// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and for the game's
// Android activity with the SDKs behind it (payment, ads, QQ/WeChat sign-in, sharing): a plain
// replacement. Calls are answered as the real side would, later ones through UnitySendMessage on
// the next frame: a purchase always fails (unpaid), a requested ad is reported watched to the end,
// an alert is answered with its first button, QQ/WeChat sign-in is refused, sharing and e-mail are
// written to the log, exit quits. The channel and SIM key come from settings (ANDROID_CHANNEL,
// ANDROID_SIM_KEY, ANDROID_GIFT_CODE), the app MD5 is the real MD5 of the game's assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidActivity.Invoke(className, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)AndroidActivity.Invoke(className, methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)AndroidActivity.Invoke(className, fieldName, new object[0]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	/// <summary>
	/// The activity ("com.unity3d.player.UnityPlayer" currentActivity) and its SDKs.
	/// </summary>
	public static class AndroidActivity
	{
		public const string PlayerClass = "com.unity3d.player.UnityPlayer";
		public const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";

		public static string Channel = Setting("ANDROID_CHANNEL", "test1");
		public static string SimKey = Setting("ANDROID_SIM_KEY", "46000");
		public static string GiftCode = Setting("ANDROID_GIFT_CODE", string.Empty);

		static readonly Dictionary<string, bool> cachedAds = new Dictionary<string, bool>();

		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		static void Log(string message)
		{
			Debug.Log("Android: " + message);
		}

		internal static object Invoke(string className, string method, object[] args)
		{
			if (className == PlayerClass && method == "currentActivity")
			{
				return new AndroidJavaObject(ActivityClass);
			}
			string a0 = args.Length > 0 ? Convert.ToString(args[0]) : string.Empty;
			switch (method)
			{
				case "getChannel":
					return Channel;
				case "getSimKey":
					return SimKey;
				case "getAppMD5":
					return AppMD5();
				case "getExchangeCode":
					return GiftCode;
				case "FunctionL":
					Log("log control " + a0);
					return null;
				case "pay":
					// product, sdkPay[, callbackObject, successMethod, failMethod]
					Log("pay " + a0 + " (sdk " + (args.Length > 1 ? args[1] : "") + "): not paid");
					if (args.Length >= 5)
					{
						EngineHost.UnitySendMessage((string)args[2], (string)args[4], a0);
					}
					return "fail";
				case "showVideoAd":
					// callbackObject, watchedMethod
					Log("video ad watched to the end");
					EngineHost.UnitySendMessage(a0, (string)args[1], string.Empty);
					return null;
				case "showAd":
					Log("ad " + a0 + " shown and watched");
					return null;
				case "cacheAd":
					return CacheAd(a0, (string)args[1], (string)args[2]);
				case "isAdCached":
					return cachedAds.ContainsKey(a0 + "/" + args[1]);
				case "showCachedAd":
					return ShowAd(a0, (string)args[1], (string)args[2]);
				case "showAlert":
					// title, body, buttons..., callbackObject: the player presses the first button.
					Log("alert \"" + a0 + "\": " + string.Join(" | ", args.Skip(1).Take(args.Length - 2)));
					EngineHost.UnitySendMessage((string)args[args.Length - 1], "AndroidAlertConfirmed", (string)args[2]);
					return null;
				case "banner":
					Log("banner " + a0);
					return null;
				case "share":
					Log("share \"" + a0 + "\": " + string.Join(" | ", args.Skip(1)));
					return null;
				case "sendEmail":
					Log("e-mail to " + a0 + ": " + string.Join(" | ", args.Skip(1)));
					return null;
				case "sharePNG":
					Log("share image " + a0);
					return null;
				case "tencentAccount":
					Log("account \"" + a0 + "\"");
					return null;
				case "tencentLogin":
					Log("sign-in " + a0 + (a0 == "0" ? ": visitor" : ": refused"));
					return a0 == "0";
				case "tencentLogout":
					Log("signed out");
					return null;
				case "exit":
					Log("exit");
					Application.Quit();
					return null;
			}
			Log("unknown call " + className + "." + method);
			return null;
		}

		/// <summary>
		/// The ad SDKs: a cache request is answered cached on the next frame; showing a cached ad
		/// reports it watched to the end, then closed, through the callbacks of the provider.
		/// </summary>
		static object CacheAd(string kind, string provider, string callbackObject)
		{
			Log("caching " + kind + " from " + provider);
			cachedAds[kind + "/" + provider] = true;
			if (provider == "chartboost")
			{
				EngineHost.UnitySendMessage(callbackObject, kind == "reward" ? "ChartboostRewardVideoCached" : "ChartboostInterstitialCached", "Default");
			}
			return null;
		}

		static object ShowAd(string kind, string provider, string callbackObject)
		{
			cachedAds.Remove(kind + "/" + provider);
			Log(kind + " ad from " + provider + " watched to the end");
			if (kind == "reward")
			{
				if (provider == "chartboost")
				{
					EngineHost.UnitySendMessage(callbackObject, "ChartboostRewardVideoComplete", 1);
					EngineHost.UnitySendMessage(callbackObject, "ChartboostRewardVideoClosed", "Default", "close");
				}
				else if (provider == "inmobi")
				{
					EngineHost.UnitySendMessage(callbackObject, "InMobiRewardVideoComplete", new Dictionary<string, object>());
				}
			}
			else if (provider == "chartboost")
			{
				EngineHost.UnitySendMessage(callbackObject, "ChartboostInterstitialComplete", "Default", "close");
			}
			return null;
		}

		static string AppMD5()
		{
			Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");
			string file = game != null ? game.Location : string.Empty;
			if (!File.Exists(file))
			{
				return string.Empty;
			}
			using (MD5 md5 = MD5.Create())
			{
				return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", string.Empty).ToLowerInvariant();
			}
		}

		internal static void Reset()
		{
			cachedAds.Clear();
		}
	}
}
