namespace DBTypes
{
// Single data table row
public class Achievements : DataAchievement {
    public Achievements() { }
    /// <summary>
    /// One achievement: game-side id, the matching Android store id, and whether it stays hidden
    /// until earned.
    /// </summary>
    public Achievements(string id, string idAndroid, bool hidden) {
        this.id = id;
        this.idAndroid = idAndroid;
        this.hidden = hidden;
    }
}}// file {namespace DBTypes}
