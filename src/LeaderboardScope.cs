/// <summary>
/// This enum represents the technical naming of the leaderboards.
/// </summary>
public enum LeaderboardScope
{
    /// <summary>
    /// Three leaderboard time windows, with implicit values 0 to 2.
    /// </summary>
    Daily,
    Weekly,
    AllTime
}
