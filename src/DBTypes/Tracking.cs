namespace DBTypes
{
// Single data table row
public class Tracking : DataTracking {
    public string id;
    public Tracking() { }
    /// <summary>
    /// Builds one analytics event: its lookup id, the event label sent, whether it is timed, and
    /// its parameter keys.
    /// </summary>
    public Tracking(string id, string eventLabel, bool isTimed, string[] keys) {
        this.id = id;
        this.eventLabel = eventLabel;
        this.isTimed = isTimed;
        this.keys = keys;
    }
}}// file {namespace DBTypes}
