/*
 * Holds a fixed, ordered table of 200 mission rows and exposes them only by position or with
 * foreach; there are no named properties and no lookup by id. Each row is built from three
 * constructor arguments, which labels names enum type, requirement and reward. Many rows repeat an
 * earlier row exactly, so a row is identified only by its index. The table cycles through mission
 * types with rising targets, and callers reading consecutive indexes get that progression. The
 * array is built once per instance by the field initializer and is not modified here.
 */
using System.Collections;
namespace DBTypes
{
// Data table iterator
public class SheetMissions : IEnumerable {
    // Time when sheet was last updated
    public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49);
    /// <summary>
    /// Column names in constructor argument order; no member of this class reads them.
    /// </summary>
    public string[] labels = new string[] { "enum type", "requirement", "reward" };
    
    /// <summary>
    /// Indexes 0 to 63 pass 2 as the third argument, and every row from index 64 (score, 125)
    /// onward passes 5. Within each type the requirement never falls further down the table: score
    /// goes from 10 at index 0 to 4000, and clean goes from 2 to 200 at the last index, 199.
    /// Seconds rows stop after requirement 100 at index 56, and bounce rows stop after requirement
    /// 16. From then on, only score, coins and clean rows follow in that repeating order. Inserting
    /// a row shifts the index of every row after it.
    /// </summary>
    private Missions[] _rows = new Missions[] {
        new Missions(MissionBase.eType.score, 10, 2),
        new Missions(MissionBase.eType.coins, 1, 2),
        new Missions(MissionBase.eType.clean, 2, 2),
        new Missions(MissionBase.eType.bounce, 2, 2),
        new Missions(MissionBase.eType.seconds, 10, 2),
        new Missions(MissionBase.eType.score, 15, 2),
        new Missions(MissionBase.eType.coins, 2, 2),
        new Missions(MissionBase.eType.clean, 4, 2),
        new Missions(MissionBase.eType.bounce, 4, 2),
        new Missions(MissionBase.eType.seconds, 15, 2),
        new Missions(MissionBase.eType.score, 20, 2),
        new Missions(MissionBase.eType.coins, 2, 2),
        new Missions(MissionBase.eType.clean, 5, 2),
        new Missions(MissionBase.eType.seconds, 20, 2),
        new Missions(MissionBase.eType.score, 30, 2),
        new Missions(MissionBase.eType.coins, 2, 2),
        new Missions(MissionBase.eType.clean, 5, 2),
        new Missions(MissionBase.eType.seconds, 25, 2),
        new Missions(MissionBase.eType.score, 40, 2),
        new Missions(MissionBase.eType.coins, 3, 2),
        new Missions(MissionBase.eType.clean, 10, 2),
        new Missions(MissionBase.eType.seconds, 30, 2),
        new Missions(MissionBase.eType.score, 50, 2),
        new Missions(MissionBase.eType.coins, 3, 2),
        new Missions(MissionBase.eType.clean, 20, 2),
        new Missions(MissionBase.eType.bounce, 5, 2),
        new Missions(MissionBase.eType.seconds, 35, 2),
        new Missions(MissionBase.eType.score, 60, 2),
        new Missions(MissionBase.eType.coins, 5, 2),
        new Missions(MissionBase.eType.clean, 20, 2),
        new Missions(MissionBase.eType.seconds, 40, 2),
        new Missions(MissionBase.eType.score, 70, 2),
        new Missions(MissionBase.eType.coins, 5, 2),
        new Missions(MissionBase.eType.clean, 30, 2),
        new Missions(MissionBase.eType.seconds, 50, 2),
        new Missions(MissionBase.eType.score, 75, 2),
        new Missions(MissionBase.eType.coins, 5, 2),
        new Missions(MissionBase.eType.clean, 30, 2),
        new Missions(MissionBase.eType.bounce, 10, 2),
        new Missions(MissionBase.eType.seconds, 60, 2),
        new Missions(MissionBase.eType.score, 80, 2),
        new Missions(MissionBase.eType.coins, 6, 2),
        new Missions(MissionBase.eType.clean, 35, 2),
        new Missions(MissionBase.eType.seconds, 70, 2),
        new Missions(MissionBase.eType.score, 90, 2),
        new Missions(MissionBase.eType.coins, 6, 2),
        new Missions(MissionBase.eType.clean, 35, 2),
        new Missions(MissionBase.eType.bounce, 10, 2),
        new Missions(MissionBase.eType.seconds, 80, 2),
        new Missions(MissionBase.eType.score, 100, 2),
        new Missions(MissionBase.eType.coins, 6, 2),
        new Missions(MissionBase.eType.clean, 40, 2),
        new Missions(MissionBase.eType.seconds, 90, 2),
        new Missions(MissionBase.eType.score, 110, 2),
        new Missions(MissionBase.eType.coins, 7, 2),
        new Missions(MissionBase.eType.clean, 40, 2),
        new Missions(MissionBase.eType.seconds, 100, 2),
        new Missions(MissionBase.eType.score, 115, 2),
        new Missions(MissionBase.eType.coins, 7, 2),
        new Missions(MissionBase.eType.clean, 50, 2),
        new Missions(MissionBase.eType.bounce, 12, 2),
        new Missions(MissionBase.eType.score, 120, 2),
        new Missions(MissionBase.eType.coins, 7, 2),
        new Missions(MissionBase.eType.clean, 50, 2),
        new Missions(MissionBase.eType.score, 125, 5),
        new Missions(MissionBase.eType.coins, 8, 5),
        new Missions(MissionBase.eType.clean, 60, 5),
        new Missions(MissionBase.eType.score, 130, 5),
        new Missions(MissionBase.eType.coins, 8, 5),
        new Missions(MissionBase.eType.clean, 60, 5),
        new Missions(MissionBase.eType.bounce, 12, 5),
        new Missions(MissionBase.eType.score, 140, 5),
        new Missions(MissionBase.eType.coins, 8, 5),
        new Missions(MissionBase.eType.clean, 70, 5),
        new Missions(MissionBase.eType.score, 150, 5),
        new Missions(MissionBase.eType.coins, 9, 5),
        new Missions(MissionBase.eType.clean, 70, 5),
        new Missions(MissionBase.eType.score, 160, 5),
        new Missions(MissionBase.eType.coins, 9, 5),
        new Missions(MissionBase.eType.clean, 75, 5),
        new Missions(MissionBase.eType.bounce, 12, 5),
        new Missions(MissionBase.eType.score, 170, 5),
        new Missions(MissionBase.eType.coins, 9, 5),
        new Missions(MissionBase.eType.clean, 75, 5),
        new Missions(MissionBase.eType.score, 180, 5),
        new Missions(MissionBase.eType.coins, 10, 5),
        new Missions(MissionBase.eType.clean, 80, 5),
        new Missions(MissionBase.eType.score, 190, 5),
        new Missions(MissionBase.eType.coins, 10, 5),
        new Missions(MissionBase.eType.clean, 80, 5),
        new Missions(MissionBase.eType.bounce, 14, 5),
        new Missions(MissionBase.eType.score, 200, 5),
        new Missions(MissionBase.eType.coins, 10, 5),
        new Missions(MissionBase.eType.clean, 90, 5),
        new Missions(MissionBase.eType.score, 210, 5),
        new Missions(MissionBase.eType.coins, 10, 5),
        new Missions(MissionBase.eType.clean, 90, 5),
        new Missions(MissionBase.eType.score, 215, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 100, 5),
        new Missions(MissionBase.eType.score, 220, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 100, 5),
        new Missions(MissionBase.eType.bounce, 16, 5),
        new Missions(MissionBase.eType.score, 230, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 100, 5),
        new Missions(MissionBase.eType.score, 240, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 110, 5),
        new Missions(MissionBase.eType.score, 245, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 110, 5),
        new Missions(MissionBase.eType.score, 250, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 110, 5),
        new Missions(MissionBase.eType.score, 260, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 270, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 275, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 280, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 285, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 290, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 300, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 310, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 315, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 320, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 325, 5),
        new Missions(MissionBase.eType.coins, 12, 5),
        new Missions(MissionBase.eType.clean, 115, 5),
        new Missions(MissionBase.eType.score, 330, 5),
        new Missions(MissionBase.eType.coins, 15, 5),
        new Missions(MissionBase.eType.clean, 120, 5),
        new Missions(MissionBase.eType.score, 340, 5),
        new Missions(MissionBase.eType.coins, 15, 5),
        new Missions(MissionBase.eType.clean, 120, 5),
        new Missions(MissionBase.eType.score, 350, 5),
        new Missions(MissionBase.eType.coins, 15, 5),
        new Missions(MissionBase.eType.clean, 120, 5),
        new Missions(MissionBase.eType.score, 360, 5),
        new Missions(MissionBase.eType.coins, 15, 5),
        new Missions(MissionBase.eType.clean, 125, 5),
        new Missions(MissionBase.eType.score, 370, 5),
        new Missions(MissionBase.eType.coins, 15, 5),
        new Missions(MissionBase.eType.clean, 125, 5),
        new Missions(MissionBase.eType.score, 380, 5),
        new Missions(MissionBase.eType.coins, 25, 5),
        new Missions(MissionBase.eType.clean, 125, 5),
        new Missions(MissionBase.eType.score, 385, 5),
        new Missions(MissionBase.eType.coins, 25, 5),
        new Missions(MissionBase.eType.clean, 130, 5),
        new Missions(MissionBase.eType.score, 390, 5),
        new Missions(MissionBase.eType.coins, 25, 5),
        new Missions(MissionBase.eType.clean, 130, 5),
        new Missions(MissionBase.eType.score, 400, 5),
        new Missions(MissionBase.eType.coins, 25, 5),
        new Missions(MissionBase.eType.clean, 130, 5),
        new Missions(MissionBase.eType.score, 450, 5),
        new Missions(MissionBase.eType.coins, 25, 5),
        new Missions(MissionBase.eType.clean, 140, 5),
        new Missions(MissionBase.eType.score, 500, 5),
        new Missions(MissionBase.eType.coins, 50, 5),
        new Missions(MissionBase.eType.clean, 145, 5),
        new Missions(MissionBase.eType.score, 1000, 5),
        new Missions(MissionBase.eType.coins, 50, 5),
        new Missions(MissionBase.eType.clean, 150, 5),
        new Missions(MissionBase.eType.score, 1500, 5),
        new Missions(MissionBase.eType.coins, 50, 5),
        new Missions(MissionBase.eType.clean, 160, 5),
        new Missions(MissionBase.eType.score, 2000, 5),
        new Missions(MissionBase.eType.coins, 50, 5),
        new Missions(MissionBase.eType.clean, 170, 5),
        new Missions(MissionBase.eType.score, 2500, 5),
        new Missions(MissionBase.eType.coins, 50, 5),
        new Missions(MissionBase.eType.clean, 175, 5),
        new Missions(MissionBase.eType.score, 3000, 5),
        new Missions(MissionBase.eType.coins, 50, 5),
        new Missions(MissionBase.eType.clean, 185, 5),
        new Missions(MissionBase.eType.score, 4000, 5),
        new Missions(MissionBase.eType.coins, 100, 5),
        new Missions(MissionBase.eType.clean, 200, 5)
    };
    
    /// <summary>
    /// A fresh enumerator per call, so nested or repeated foreach loops over the same sheet each
    /// start at the first row.
    /// </summary>
    public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
    /// <summary>
    /// Reports the array size, 200 with the rows above. This is the exclusive upper bound for the
    /// indexer.
    /// </summary>
    public int Length { get { return _rows.Length; } }
    /// <summary>
    /// Returns the row at that position with no bounds check beyond the array's own: this[0] is
    /// score 10 with 2, this[64] is score 125 with 5, and this[200] or any negative index throws
    /// IndexOutOfRangeException. It returns the stored instance itself, so a caller changing its
    /// fields changes what later reads see.
    /// </summary>
    public Missions this[int idx] { get { return _rows[idx]; } }
    
    /// <summary>
    /// Reads the sheet's private array directly through its reference, starting one position before
    /// the first row, as foreach expects.
    /// </summary>
    private class SheetEnumerator : IEnumerator {
        private int idx = -1;
        private SheetMissions t;
        public SheetEnumerator(SheetMissions t) { this.t = t; }
        public bool MoveNext() {
            // Moves forward only while idx is below the last index: across 200 rows, idx goes from
            // 0 to 199 and the 201st call returns false. When the array is empty, the first call
            // already returns false.
            if(idx < t._rows.Length - 1) { idx ++; return true; }
            return false;
        }
        /// <summary>
        /// Returns to the pre-start position, so the next MoveNext yields row 0 again.
        /// </summary>
        public void Reset() { idx = -1; }
        /// <summary>
        /// Meaningful only after MoveNext has returned true; read before that, idx is -1 and the
        /// access throws.
        /// </summary>
        public object Current { get { return t._rows[idx]; } }
    }
}}// file {namespace DBTypes}
