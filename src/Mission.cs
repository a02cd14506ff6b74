/// <summary>
/// One mission of the ladder: the value its type must reach, the coins it pays and its title.
/// </summary>
public class Mission : MissionBase
{
	public int requirement;
	public int reward;
	public string title;
}
