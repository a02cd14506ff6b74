/// <summary>
/// What a mission asks for and its text; base of the mission and mission copy rows.
/// </summary>
public class MissionBase
{
	/// <summary>
	/// In the order of the DB.missionCopy rows.
	/// </summary>
	public enum eType
	{
		score,
		coins,
		clean,
		bounce,
		seconds
	}

	public eType type;
	public string copy;
}
