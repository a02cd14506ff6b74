/*
 * Holds five display strings, one per mission type, readable by position or with foreach; there is
 * no lookup by type. Each string contains a {0} composite-format slot and a \n line break, and
 * nothing here fills them in.
 */
using System.Collections;
namespace DBTypes
{
// Data table iterator
public class SheetMissionCopy : IEnumerable {
    // Time when sheet was last updated
    public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49);
    public string[] labels = new string[] { "enum type", "copy" };
    
    private MissionCopy[] _rows = new MissionCopy[] {
        new MissionCopy(MissionBase.eType.score, "分数 达到{0}分\n在游戏中"),
        new MissionCopy(MissionBase.eType.coins, "收集 {0} *\n在游戏中"),
        new MissionCopy(MissionBase.eType.clean, "依照步骤\n完美冲击{0}次"),
        new MissionCopy(MissionBase.eType.bounce, "弹跳{0}次\n撞墙"),
        new MissionCopy(MissionBase.eType.seconds, "在游戏中\n生存{0}秒")
    };
    
    public IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
    public int Length { get { return _rows.Length; } }
    /// <summary>
    /// The index is the row position, not the enum value. Rows run score, coins, clean, bounce,
    /// seconds, so index 0 gives the score text.
    /// </summary>
    public MissionCopy this[int idx] { get { return _rows[idx]; } }
    
    private class SheetEnumerator : IEnumerator {
        private int idx = -1;
        private SheetMissionCopy t;
        public SheetEnumerator(SheetMissionCopy t) { this.t = t; }
        public bool MoveNext() {
            if(idx < t._rows.Length - 1) { idx ++; return true; }
            return false;
        }
        public void Reset() { idx = -1; }
        public object Current { get { return t._rows[idx]; } }
    }
}}// file {namespace DBTypes}
