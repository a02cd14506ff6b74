/*
 * The mission ladder: DB.missions in order, one at a time. The position of the current mission is
 * kept in PlayerPrefs and moves on when a mission is completed; past the last row there is no
 * mission.
 */
using UnityEngine;

public static class MissionManager
{
	private const string keyPosition = "missionPosition";

	/// <summary>
	/// The mission at the saved position, or null past the last row; ConfirmCurrent loads it.
	/// </summary>
	public static Mission current;

	public static void ConfirmCurrent()
	{
		int position = PlayerPrefs.GetInt(keyPosition, 0);

		if (position >= DB.missions.Length)
		{
			current = null;
			return;
		}

		DBTypes.Missions data = DB.missions[position];

		current = new Mission();
		current.type = data.type;
		current.requirement = data.requirement;
		current.reward = data.reward;
		current.title = "任务 " + (position + 1);

		for (int i = 0; i < DB.missionCopy.Length; i++)
		{
			if (DB.missionCopy[i].type == data.type)
			{
				current.copy = string.Format(DB.missionCopy[i].copy, data.requirement);
				break;
			}
		}
	}

	/// <summary>
	/// True when the run's value of the kind the current mission names reaches its requirement.
	/// </summary>
	public static bool ValidateMission(int score, int scoreTotal, int rings, int ringsTotal, int cleanCount, int bounceCount, int playCount, float seconds)
	{
		if (current == null)
		{
			return false;
		}

		switch (current.type)
		{
		case MissionBase.eType.score:
			return score >= current.requirement;
		case MissionBase.eType.coins:
			return rings >= current.requirement;
		case MissionBase.eType.clean:
			return cleanCount >= current.requirement;
		case MissionBase.eType.bounce:
			return bounceCount >= current.requirement;
		case MissionBase.eType.seconds:
			return seconds >= current.requirement;
		}

		return false;
	}

	public static void MissionComplete()
	{
		PlayerPrefs.SetInt(keyPosition, PlayerPrefs.GetInt(keyPosition, 0) + 1);
		ConfirmCurrent();
	}
}
