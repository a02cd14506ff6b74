/// <summary>
/// Holds one shared, statically created instance of each data sheet, so any code can read game
/// tables through a static field such as DB.colors without building a sheet itself.
/// </summary>
public class DB
{
    public static DBTypes.SheetLevels		levels		= new DBTypes.SheetLevels();
    public static DBTypes.SheetColors		colors		= new DBTypes.SheetColors();
    public static DBTypes.SheetCharacters	characters	= new DBTypes.SheetCharacters();
    public static DBTypes.SheetPrices		prices		= new DBTypes.SheetPrices();
    public static DBTypes.SheetMissions		missions	= new DBTypes.SheetMissions();
    public static DBTypes.SheetMissionCopy	missionCopy	= new DBTypes.SheetMissionCopy();
    public static DBTypes.SheetTracking     tracking    = new DBTypes.SheetTracking();
    public static DBTypes.SheetAchievements achievements = new DBTypes.SheetAchievements();
}
