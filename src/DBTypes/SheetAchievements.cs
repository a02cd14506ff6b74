/*
 * Holds a fixed table of 32 achievement rows, each an id, an Android id string and a hidden flag.
 * The rows can be read by position, looked up by id, read through one property per row, or walked
 * with foreach. The rows are built once per instance in the field initializer, and nothing in this
 * class changes them afterwards. The named properties and the positional indexer read the same
 * private array, so both depend on the exact order of the rows.
 */
using System.Collections;
namespace DBTypes
{
// Data table iterator
public class SheetAchievements : IEnumerable {
    // Time when sheet was last updated
    public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49);
    /// <summary>
    /// Column names, in the same order as the Achievements constructor arguments; nothing in this
    /// class reads them.
    /// </summary>
    public string[] labels = new string[] { "id", "idAndroid", "hidden" };
    
    /// <summary>
    /// The Android ids are numbered in row order, so row i carries number i + 1: score50 at index 0
    /// has _01 and score1threeTimes at index 31 has _32. Only bounce10times, skipNode,
    /// christmasPlay and score42 pass true for the third argument.
    /// </summary>
    private Achievements[] _rows = new Achievements[] {
        new Achievements("score50", "ANDROID_ACHIEVEMENT_ID_01", false),
        new Achievements("score100", "ANDROID_ACHIEVEMENT_ID_02", false),
        new Achievements("score250", "ANDROID_ACHIEVEMENT_ID_03", false),
        new Achievements("score500", "ANDROID_ACHIEVEMENT_ID_04", false),
        new Achievements("score1000", "ANDROID_ACHIEVEMENT_ID_05", false),
        new Achievements("collect50", "ANDROID_ACHIEVEMENT_ID_06", false),
        new Achievements("collect100", "ANDROID_ACHIEVEMENT_ID_07", false),
        new Achievements("collect250", "ANDROID_ACHIEVEMENT_ID_08", false),
        new Achievements("collect500", "ANDROID_ACHIEVEMENT_ID_09", false),
        new Achievements("collect1000", "ANDROID_ACHIEVEMENT_ID_10", false),
        new Achievements("totalScore1000", "ANDROID_ACHIEVEMENT_ID_11", false),
        new Achievements("totalScore5000", "ANDROID_ACHIEVEMENT_ID_12", false),
        new Achievements("totalscore9001", "ANDROID_ACHIEVEMENT_ID_13", false),
        new Achievements("playGames100", "ANDROID_ACHIEVEMENT_ID_14", false),
        new Achievements("playGames500", "ANDROID_ACHIEVEMENT_ID_15", false),
        new Achievements("playGames1000", "ANDROID_ACHIEVEMENT_ID_16", false),
        new Achievements("connect5", "ANDROID_ACHIEVEMENT_ID_17", false),
        new Achievements("connect10", "ANDROID_ACHIEVEMENT_ID_18", false),
        new Achievements("connect25", "ANDROID_ACHIEVEMENT_ID_19", false),
        new Achievements("move10in10sec", "ANDROID_ACHIEVEMENT_ID_20", false),
        new Achievements("bounce10times", "ANDROID_ACHIEVEMENT_ID_21", true),
        new Achievements("playFullWeek", "ANDROID_ACHIEVEMENT_ID_22", false),
        new Achievements("skipNode", "ANDROID_ACHIEVEMENT_ID_23", true),
        new Achievements("christmasPlay", "ANDROID_ACHIEVEMENT_ID_24", true),
        new Achievements("buyTheme1", "ANDROID_ACHIEVEMENT_ID_25", false),
        new Achievements("buyTheme5", "ANDROID_ACHIEVEMENT_ID_26", false),
        new Achievements("buyAvatar1", "ANDROID_ACHIEVEMENT_ID_27", false),
        new Achievements("buyAvatar5", "ANDROID_ACHIEVEMENT_ID_28", false),
        new Achievements("shareScore", "ANDROID_ACHIEVEMENT_ID_29", false),
        new Achievements("score42", "ANDROID_ACHIEVEMENT_ID_30", true),
        new Achievements("totalScore314159", "ANDROID_ACHIEVEMENT_ID_31", false),
        new Achievements("score1threeTimes", "ANDROID_ACHIEVEMENT_ID_32", false)
    };
    
    /// <summary>
    /// Each foreach gets a new enumerator that starts before the first row, so separate loops never
    /// share a position.
    /// </summary>
    public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
    public int Length { get { return _rows.Length; } }
    public Achievements this[int idx] { get { return _rows[idx]; } }
    /// <summary>
    /// Linear scan that returns the first row whose id matches with ordinal, case-sensitive string
    /// equality, or null when none does. For example, this["totalScore9001"] returns null, because
    /// that row is spelled totalscore9001.
    /// </summary>
    public Achievements this[string id] {
        get {
            for(int a = 0; a < _rows.Length; a++)
                if(_rows[a].id == id) return _rows[a];
            return null;
        }
    }
    /// <summary>
    /// Each property is a fixed array index. Inserting, removing or reordering a row in _rows
    /// without renumbering these properties makes them return the wrong achievement or throw
    /// IndexOutOfRangeException.
    /// </summary>
    public Achievements score50 { get { return _rows[0]; } }
    public Achievements score100 { get { return _rows[1]; } }
    public Achievements score250 { get { return _rows[2]; } }
    public Achievements score500 { get { return _rows[3]; } }
    public Achievements score1000 { get { return _rows[4]; } }
    public Achievements collect50 { get { return _rows[5]; } }
    public Achievements collect100 { get { return _rows[6]; } }
    public Achievements collect250 { get { return _rows[7]; } }
    public Achievements collect500 { get { return _rows[8]; } }
    public Achievements collect1000 { get { return _rows[9]; } }
    public Achievements totalScore1000 { get { return _rows[10]; } }
    public Achievements totalScore5000 { get { return _rows[11]; } }
    public Achievements totalscore9001 { get { return _rows[12]; } }
    public Achievements playGames100 { get { return _rows[13]; } }
    public Achievements playGames500 { get { return _rows[14]; } }
    public Achievements playGames1000 { get { return _rows[15]; } }
    public Achievements connect5 { get { return _rows[16]; } }
    public Achievements connect10 { get { return _rows[17]; } }
    public Achievements connect25 { get { return _rows[18]; } }
    public Achievements move10in10sec { get { return _rows[19]; } }
    public Achievements bounce10times { get { return _rows[20]; } }
    public Achievements playFullWeek { get { return _rows[21]; } }
    public Achievements skipNode { get { return _rows[22]; } }
    public Achievements christmasPlay { get { return _rows[23]; } }
    public Achievements buyTheme1 { get { return _rows[24]; } }
    public Achievements buyTheme5 { get { return _rows[25]; } }
    public Achievements buyAvatar1 { get { return _rows[26]; } }
    public Achievements buyAvatar5 { get { return _rows[27]; } }
    public Achievements shareScore { get { return _rows[28]; } }
    public Achievements score42 { get { return _rows[29]; } }
    public Achievements totalScore314159 { get { return _rows[30]; } }
    public Achievements score1threeTimes { get { return _rows[31]; } }
    
    /// <summary>
    /// Keeps a reference to the sheet rather than a copy of its rows, and walks _rows upward from
    /// index -1.
    /// </summary>
    private class SheetEnumerator : IEnumerator {
        private int idx = -1;
        private SheetAchievements t;
        public SheetEnumerator(SheetAchievements t) { this.t = t; }
        public bool MoveNext() {
            // Advances only while a row remains. With 32 rows, idx climbs from 0 to 31 and the
            // 33rd call returns false, leaving idx at 31. On an empty array it returns false at
            // once.
            if(idx < t._rows.Length - 1) { idx ++; return true; }
            return false;
        }
        public void Reset() { idx = -1; }
        /// <summary>
        /// Valid only after MoveNext has returned true; before that, idx is -1 and the array access
        /// throws.
        /// </summary>
        public object Current { get { return t._rows[idx]; } }
    }
}}// file {namespace DBTypes}
