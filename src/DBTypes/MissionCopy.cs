namespace DBTypes
{
// Single data table row
public class MissionCopy : MissionBase {
    /// <summary>
    /// Parameterless constructor leaves type and copy at their defaults.
    /// </summary>
    public MissionCopy() { }
    /// <summary>
    /// Pairs a mission kind with its display text.
    /// </summary>
    public MissionCopy(MissionBase.eType type, string copy) {
        this.type = type;
        this.copy = copy;
    }
}}// file {namespace DBTypes}
