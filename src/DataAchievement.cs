using UnityEngine;

/// <summary>
/// One achievement; base of the DB.achievements rows. It is unlocked once and stays unlocked in
/// PlayerPrefs.
/// </summary>
public class DataAchievement
{
	public string id;
	public string idAndroid;
	public bool hidden;

	/// <summary>
	/// The first call stores the unlock and reports it; later calls do nothing.
	/// </summary>
	public void Unlock()
	{
		string key = "achievement_" + id;
		if (PlayerPrefs.GetInt(key, 0) == 1)
		{
			return;
		}

		PlayerPrefs.SetInt(key, 1);
		Debug.Log("Achievement unlocked: " + id + " (" + idAndroid + ")");
	}
}
