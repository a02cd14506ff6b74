/*
 * Scene object that passes the shop's purchases, the reward ads and exit on to the Android side.
 * Purchases are answered on Shopping.buysuccess / Shopping.buyfail; a watched heart ad gives 4
 * hearts, a watched coin ad 3 coins, at most twice a day.
 */
using UnityEngine;

public class GametoAndroid : MonoBehaviour
{
	public static GametoAndroid instence;
	/// <summary>
	/// The channel key that Shopping maps to a Umeng pay source.
	/// </summary>
	public static string umkey = string.Empty;

	private AndroidJavaObject activity;

	void Awake()
	{
		instence = this;
		activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		umkey = activity.Call<string>("getChannel");

		// The coin-ad count starts again each day.
		string today = System.DateTime.Now.ToString("yyyy-MM-dd");
		if (PlayerPrefs.GetString("dianjiriqi") != today)
		{
			PlayerPrefs.SetString("dianjiriqi", today);
			PlayerPrefs.SetInt("dianjicishu", 0);
		}
	}

	public void buy(string prop)
	{
		activity.Call("pay", prop, true, "Shopping", "buysuccess", "buyfail");
	}

	public void showheartads()
	{
		activity.Call("showVideoAd", gameObject.name, "heartadsover");
	}

	public void showcoinsads()
	{
		activity.Call("showVideoAd", gameObject.name, "coinsadsover");
	}

	public void gameExit()
	{
		activity.Call("exit", true);
	}

	/// <summary>
	/// Called by the Android side when the heart ad was watched to the end.
	/// </summary>
	public void heartadsover()
	{
		Hearttimer.instence.IncreseHeart(4);
		if (PlayerPrefs.GetInt("endads") == 1)
		{
			PlayerPrefs.SetInt("endads", 0);
			Shopping.instance.huodetiliend();
		}
		else
		{
			Shopping.instance.huodetilihome();
		}
	}

	/// <summary>
	/// Called by the Android side when the coin ad was watched to the end.
	/// </summary>
	public void coinsadsover()
	{
		if (PlayerPrefs.GetInt("dianjicishu") < 2)
		{
			PlayerPrefs.SetInt("dianjicishu", PlayerPrefs.GetInt("dianjicishu") + 1);
			Statistics.pickupsTotal += 3;
			Statistics.pickupsAllTime += 3;
			Shopping.instance.huodejinbi();
		}
	}
}
