/*
 * Holds a fixed table of 18 tracking event rows. Each row has an id, an event label, a timed flag
 * and an array of key names. Rows can be read by position, looked up by id, read through one
 * property per row, or walked with foreach. Event labels are not unique, since unlock_item and
 * select_item both use "item", so the id is what tells rows apart. Only time_load and
 * visit_screen_game pass true for the timed flag.
 */
using System.Collections;
namespace DBTypes
{
// Data table iterator
public class SheetTracking : IEnumerable {
    // Time when sheet was last updated
    public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49);
    /// <summary>
    /// Column names in constructor argument order; nothing in this class reads them.
    /// </summary>
    public string[] labels = new string[] { "id", "event label", "is timed", "string[] keys" };
    
    /// <summary>
    /// Rows without extra data pass an empty key array rather than null. visit_screen_gameover, for
    /// example, lists "score" and "rings", and unlock_item lists "type", "id" and "cost".
    /// </summary>
    private Tracking[] _rows = new Tracking[] {
        new Tracking("time_load", "loading screen", true, new string[]{}),
        new Tracking("visit_screen_home", "home", false, new string[]{}),
        new Tracking("visit_screen_settings", "settings", false, new string[]{}),
        new Tracking("visit_achievements", "achievements", false, new string[]{}),
        new Tracking("visit_highscores", "highscores", false, new string[]{}),
        new Tracking("action_noAds", "noAds", false, new string[]{}),
        new Tracking("visit_customise_colors", "customise-colors", false, new string[]{ "page" }),
        new Tracking("visit_customise_characters", "customise-characters", false, new string[]{ "page" }),
        new Tracking("unlock_item", "item", false, new string[]{ "type", "id", "cost" }),
        new Tracking("select_item", "item", false, new string[]{ "type", "id" }),
        new Tracking("visit_screen_game", "game", true, new string[]{ "replay", "idCharacter", "idColour" }),
        new Tracking("visit_screen_gameover", "gameover", false, new string[]{ "score", "rings" }),
        new Tracking("action_share", "share", false, new string[]{}),
        new Tracking("action_debug", "debug", false, new string[]{ "version" }),
        new Tracking("action_earn", "earn", false, new string[]{}),
        new Tracking("restore_noAds", "restore no ads", false, new string[]{}),
        new Tracking("visit_moregames", "moregames", false, new string[]{}),
        new Tracking("action_togglesound", "toggle-sound", false, new string[]{ "soundOn" })
    };
    
    public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
    public int Length { get { return _rows.Length; } }
    public Tracking this[int idx] { get { return _rows[idx]; } }
    /// <summary>
    /// Linear, case-sensitive search that returns the first row whose id matches exactly, or null
    /// when there is no match.
    /// </summary>
    public Tracking this[string id] {
        get {
            for(int a = 0; a < _rows.Length; a++)
                if(_rows[a].id == id) return _rows[a];
            return null;
        }
    }
    /// <summary>
    /// Each property is a fixed position in _rows, so reordering the rows requires renumbering
    /// every property.
    /// </summary>
    public Tracking time_load { get { return _rows[0]; } }
    public Tracking visit_screen_home { get { return _rows[1]; } }
    public Tracking visit_screen_settings { get { return _rows[2]; } }
    public Tracking visit_achievements { get { return _rows[3]; } }
    public Tracking visit_highscores { get { return _rows[4]; } }
    public Tracking action_noAds { get { return _rows[5]; } }
    public Tracking visit_customise_colors { get { return _rows[6]; } }
    public Tracking visit_customise_characters { get { return _rows[7]; } }
    public Tracking unlock_item { get { return _rows[8]; } }
    public Tracking select_item { get { return _rows[9]; } }
    public Tracking visit_screen_game { get { return _rows[10]; } }
    public Tracking visit_screen_gameover { get { return _rows[11]; } }
    public Tracking action_share { get { return _rows[12]; } }
    public Tracking action_debug { get { return _rows[13]; } }
    public Tracking action_earn { get { return _rows[14]; } }
    public Tracking restore_noAds { get { return _rows[15]; } }
    public Tracking visit_moregames { get { return _rows[16]; } }
    public Tracking action_togglesound { get { return _rows[17]; } }
    
    private class SheetEnumerator : IEnumerator {
        private int idx = -1;
        private SheetTracking t;
        public SheetEnumerator(SheetTracking t) { this.t = t; }
        public bool MoveNext() {
            if(idx < t._rows.Length - 1) { idx ++; return true; }
            return false;
        }
        public void Reset() { idx = -1; }
        public object Current { get { return t._rows[idx]; } }
    }
}}// file {namespace DBTypes}
