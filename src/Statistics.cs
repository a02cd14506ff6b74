/*
 * Player statistics. The totals, purchases and selections are read from and written to PlayerPrefs
 * on every use, under keys that start with the save name given to the constructor (the selected
 * character under the plain key that Main writes); the fields for the run in progress are kept in
 * memory only. Reaching some of these values unlocks achievements.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Statistics
{
	private static string save;

	// current run
	public static int       scoreCurrent        = 0;
	public static int       pickupsCurrent      = 0;
	public static int       countCleanSequence  = 0;
	public static float     timeStartedGame     = 0f;
	/// <summary>
	/// Step of the pad last touched before the latest death; -1 until a death.
	/// </summary>
	public static int       deathIdx            = -1;
	private static int      bouncesCurrent      = 0;

	public Statistics(string save)
	{
		Statistics.save = save;
	}

	private static string Key(string name)
	{
		return save + "_" + name;
	}

	/// <summary>
	/// Coins available to spend.
	/// </summary>
	public static int pickupsTotal
	{
		get { return PlayerPrefs.GetInt(Key("pickupsTotal"), 0); }
		set { PlayerPrefs.SetInt(Key("pickupsTotal"), value); }
	}

	/// <summary>
	/// Coins ever earned; spending does not lower it.
	/// </summary>
	public static int pickupsAllTime
	{
		get { return PlayerPrefs.GetInt(Key("pickupsAllTime"), 0); }
		set { PlayerPrefs.SetInt(Key("pickupsAllTime"), value); }
	}

	/// <summary>
	/// Keeps the highest score assigned to it.
	/// </summary>
	public static int scoreBest
	{
		get { return PlayerPrefs.GetInt(Key("scoreBest"), 0); }
		set { PlayerPrefs.SetInt(Key("scoreBest"), Mathf.Max(scoreBest, value)); }
	}

	public static int scoreTotal
	{
		get { return PlayerPrefs.GetInt(Key("scoreTotal"), 0); }
		set { PlayerPrefs.SetInt(Key("scoreTotal"), value); }
	}

	public static int deaths
	{
		get { return PlayerPrefs.GetInt(Key("deaths"), 0); }
		set { PlayerPrefs.SetInt(Key("deaths"), value); }
	}

	public static int gamesPlayed
	{
		get { return PlayerPrefs.GetInt(Key("gamesPlayed"), 0); }
		set { PlayerPrefs.SetInt(Key("gamesPlayed"), value); }
	}

	/// <summary>
	/// Row of DB.prices that the next colour or character costs.
	/// </summary>
	public static int priceIdx
	{
		get { return PlayerPrefs.GetInt(Key("priceIdx"), 0); }
		set { PlayerPrefs.SetInt(Key("priceIdx"), value); }
	}

	public static int colorSelected
	{
		get { return PlayerPrefs.GetInt(Key("colorSelected"), 0); }
		set { PlayerPrefs.SetInt(Key("colorSelected"), value); }
	}

	/// <summary>
	/// The key that Main.SetupCharacter writes.
	/// </summary>
	public static int characterSelected
	{
		get { return PlayerPrefs.GetInt("characterSelected", 0); }
	}

	/// <summary>
	/// Colours bought with coins.
	/// </summary>
	public static int aquiredColors
	{
		get { return PlayerPrefs.GetInt(Key("aquiredColors"), 0); }
		set
		{
			PlayerPrefs.SetInt(Key("aquiredColors"), value);

			if (value >= 1)
			{
				DB.achievements.buyTheme1.Unlock();
			}
			if (value >= 5)
			{
				DB.achievements.buyTheme5.Unlock();
			}
		}
	}

	/// <summary>
	/// Characters bought with coins.
	/// </summary>
	public static int aquiredAvatars
	{
		get { return PlayerPrefs.GetInt(Key("aquiredAvatars"), 0); }
		set
		{
			PlayerPrefs.SetInt(Key("aquiredAvatars"), value);

			if (value >= 1)
			{
				DB.achievements.buyAvatar1.Unlock();
			}
			if (value >= 5)
			{
				DB.achievements.buyAvatar5.Unlock();
			}
		}
	}

	/// <summary>
	/// Wall bounces in the current run.
	/// </summary>
	public static int bounces
	{
		get { return bouncesCurrent; }
		set
		{
			bouncesCurrent = value;

			if (bouncesCurrent >= 10)
			{
				DB.achievements.bounce10times.Unlock();
			}
		}
	}

	public static bool GetColorAquired(int idx)
	{
		return PlayerPrefs.GetInt(Key("colorAquired" + idx), 0) == 1;
	}

	public static void SetColorAqurired(int idx, bool isAquired)
	{
		PlayerPrefs.SetInt(Key("colorAquired" + idx), isAquired ? 1 : 0);
	}

	public static bool GetCharacterAquired(int idx)
	{
		return PlayerPrefs.GetInt(Key("characterAquired" + idx), 0) == 1;
	}

	public static void SetCharacterAqurired(int idx, bool isAquired)
	{
		PlayerPrefs.SetInt(Key("characterAquired" + idx), isAquired ? 1 : 0);
	}

	public static bool IsAllColorsAquired()
	{
		for (int i = 0; i < DB.colors.Length; i++)
		{
			if (!GetColorAquired(i))
			{
				return false;
			}
		}
		return true;
	}

	public static bool IsAllCharactersAquired()
	{
		for (int i = 0; i < DB.characters.Length; i++)
		{
			if (!GetCharacterAquired(i))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Called as each run starts, after gamesPlayed has counted it: unlocks the achievements for
	/// the number of games, for playing on Christmas day and for playing seven days in a row.
	/// </summary>
	public static void TrackPlay()
	{
		if (gamesPlayed >= 100)
		{
			DB.achievements.playGames100.Unlock();
		}
		if (gamesPlayed >= 500)
		{
			DB.achievements.playGames500.Unlock();
		}
		if (gamesPlayed >= 1000)
		{
			DB.achievements.playGames1000.Unlock();
		}

		DateTime today = DateTime.Today;

		if (today.Month == 12 && today.Day == 25)
		{
			DB.achievements.christmasPlay.Unlock();
		}

		// Only the first run of a day counts: the row goes on when the last play was yesterday
		// and starts again at 1 otherwise.
		string dateToday = today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		string dateLast = PlayerPrefs.GetString(Key("playDateLast"), string.Empty);

		if (dateLast != dateToday)
		{
			int daysInRow = 1;
			if (dateLast == today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
			{
				daysInRow = PlayerPrefs.GetInt(Key("playDaysInRow"), 0) + 1;
			}

			PlayerPrefs.SetString(Key("playDateLast"), dateToday);
			PlayerPrefs.SetInt(Key("playDaysInRow"), daysInRow);

			if (daysInRow >= 7)
			{
				DB.achievements.playFullWeek.Unlock();
			}
		}
	}
}
