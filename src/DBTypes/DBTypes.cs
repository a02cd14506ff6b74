/*
 * Fixed in-code game data tables for level tuning, color themes, player characters and prices,
 * plus a Missions row type. Each Sheet class wraps a private array of row objects built from
 * positional constructor calls in its field initializer. Callers read rows through Length, an
 * integer indexer or foreach via a nested enumerator. The color, character and price sheets also
 * offer a string indexer that scans ids, and named properties tied to array positions. Rows are
 * shared objects with public fields, so a change made through one accessor is seen by every other
 * reader of that sheet.
 */
namespace DBTypes
{
    /// <summary>
    /// One row of level tuning: an integer step count and seed, a name, and many pair-valued and
    /// single float settings read by gameplay code.
    /// </summary>
    public class Levels
    {
		public int steps;
		public int seed;
		public string name;

		/// <summary>
		/// In both rows of SheetLevels, every Vector2 setting has x no greater than y, for example
		/// pathOffset (9, 13) and wallSpeed (110, 210 or 240).
		/// </summary>
		public UnityEngine.Vector2 pathOffset;
		public UnityEngine.Vector2 pathWidth;
		public UnityEngine.Vector2 pathAngle;
		public float padOffsetVariation;

		public UnityEngine.Vector2 pickupEvery;
		public UnityEngine.Vector2 scoreWalls;
		public UnityEngine.Vector2 scoreSpikes;

		public UnityEngine.Vector2 padSticky;
		public UnityEngine.Vector2 padSize;
		public UnityEngine.Vector2 padTime;

		public UnityEngine.Vector2 wallRings;
		public UnityEngine.Vector2 wallSides;
		public float wallSpikes;
		public UnityEngine.Vector2 wallVolume;
		public UnityEngine.Vector2 wallSpeed;

		/// <summary>
		/// Leaves every field at its default: zero ints and floats, zero vectors and a null name.
		/// </summary>
		public Levels() {}
        /// <summary>
        /// Parameters follow the same order as SheetLevels.labels, so the table rows pass values
        /// positionally in that column order and swapping two same-typed arguments would compile
        /// silently.
        /// </summary>
        public Levels(int steps, int seed, string name, UnityEngine.Vector2 pathOffset, UnityEngine.Vector2 pathWidth, UnityEngine.Vector2 pathAngle, float padOffsetVariation, UnityEngine.Vector2 pickupEvery, UnityEngine.Vector2 scoreWalls, UnityEngine.Vector2 scoreSpikes, UnityEngine.Vector2 padSticky, UnityEngine.Vector2 padSize, UnityEngine.Vector2 padTime, UnityEngine.Vector2 wallRings, UnityEngine.Vector2 wallSides, float wallSpikes, UnityEngine.Vector2 wallVolume, UnityEngine.Vector2 wallSpeed)
        {
            this.steps = steps;
            this.seed = seed;
            this.name = name;

            this.pathOffset = pathOffset;
            this.pathWidth = pathWidth;
            this.pathAngle = pathAngle;
            this.padOffsetVariation = padOffsetVariation;

            this.pickupEvery = pickupEvery;
            this.scoreWalls = scoreWalls;
            this.scoreSpikes = scoreSpikes;

            this.padSticky = padSticky;
            this.padSize = padSize;
            this.padTime = padTime;

            this.wallRings = wallRings;
            this.wallSides = wallSides;
            this.wallSpikes = wallSpikes;
            this.wallVolume = wallVolume;
            this.wallSpeed = wallSpeed;
        }
    }

    /// <summary>
    /// Level table: rows are reached only by position or enumeration, since this sheet has no id
    /// lookup or named accessors.
    /// </summary>
    public class SheetLevels : System.Collections.IEnumerable
    {
        /// <summary>
        /// Fixed timestamp set when the sheet is constructed; no code in this file reads or changes
        /// it.
        /// </summary>
        public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49, 0);
        /// <summary>
        /// Column names in constructor parameter order, one per Levels field; the array is public
        /// and can be changed by callers.
        /// </summary>
        public string[] labels = new string[] { "steps", "seed", "name", "pathOffset", "pathWidth", "pathAngle", "padOffsetVariation", "pickupEvery", "scoreWalls", "scoreSpikes", "padSticky", "padSize", "padTime", "wallRings", "wallSides", "wallSpikes", "wallVolume", "wallSpeed" };
        /// <summary>
        /// The two rows are identical except for name and wallSpeed.y (240 for Base, 210 for
        /// Backup); 5.3000f and 5.3f are the same float.
        /// </summary>
        private Levels[] _rows = new Levels[] {
			new Levels(1000000000, 2, "Base", new UnityEngine.Vector2(9, 13), new UnityEngine.Vector2(2, 4), new UnityEngine.Vector2(0, 15), 0.7f, new UnityEngine.Vector2(5, 10), new UnityEngine.Vector2(3, 3), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(5.3000f, 8), new UnityEngine.Vector2(2, 2), new UnityEngine.Vector2(1, 2), new UnityEngine.Vector2(1, 2), 0.3f, new UnityEngine.Vector2(0.25f, 0.65f), new UnityEngine.Vector2(110, 240)),
        new Levels(1000000000, 2, "Backup", new UnityEngine.Vector2(9, 13), new UnityEngine.Vector2(2, 4), new UnityEngine.Vector2(0, 15), 0.7f, new UnityEngine.Vector2(5, 10), new UnityEngine.Vector2(3, 3), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(1, 1), new UnityEngine.Vector2(5.3f, 8), new UnityEngine.Vector2(2, 2), new UnityEngine.Vector2(1, 2), new UnityEngine.Vector2(1, 2), 0.3f, new UnityEngine.Vector2(0.25f, 0.65f), new UnityEngine.Vector2(110, 210)),

        };

        /// <summary>
        /// Each call returns a new enumerator with its own position, so nested or repeated foreach
        /// loops over the same sheet do not interfere.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SheetEnumerator(this);
        }

        public int Length
        {
            get { return _rows.Length; }
        }

        /// <summary>
        /// An index outside 0 to Length - 1 throws IndexOutOfRangeException instead of returning
        /// null.
        /// </summary>
        public Levels this[int idx]
        {
            get { return _rows[idx]; }
        }

        /// <summary>
        /// Walks the sheet's row array by position and reads the array on each call rather than
        /// copying it.
        /// </summary>
        private class SheetEnumerator : System.Collections.IEnumerator
        {
            SheetLevels t;
            /// <summary>
            /// -1 means positioned before the first row, as IEnumerator requires until MoveNext is
            /// called.
            /// </summary>
            int idx = -1;

            public SheetEnumerator(SheetLevels t)
            {
                this.t = t;
            }

            /// <summary>
            /// Advances only while a further row exists. With 2 rows: -1 to 0 returns true, 0 to 1
            /// returns true, then 1 &lt; 1 fails and false is returned with idx left at 1. An empty
            /// array gives -1 &lt; -1, so false at once.
            /// </summary>
            public bool MoveNext()
            {
                if (idx < t._rows.Length - 1)
                {
                    idx++;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Returns to the before-first position so the next MoveNext yields row 0 again.
            /// </summary>
            public void Reset() { idx = -1; }
            /// <summary>
            /// Reading this before the first MoveNext indexes -1 and throws
            /// IndexOutOfRangeException.
            /// </summary>
            public object Current { get { return t._rows[idx]; } }
        }

    }
    //=================================================

    public class Colors
    {
		/// <summary>
		/// Key matched by SheetColors' string indexer; ids contain spaces and mixed case, such as
		/// "Smooth Operator".
		/// </summary>
		public string id;
		/// <summary>
		/// False in every row of SheetColors.
		/// </summary>
		public bool hidden;

		/// <summary>
		/// UnityEngine.Color components are floats in the range 0 to 1; the three-argument
		/// constructor used by the rows sets alpha to 1.
		/// </summary>
		public UnityEngine.Color bkg;
		public UnityEngine.Color bkgPad;
		public UnityEngine.Color points;
		public UnityEngine.Color ball;
		/// <summary>
		/// Stored as text rather than a Color: in the rows it is one six-character hex code or
		/// several joined by a comma and a space, so readers must split and parse it themselves.
		/// </summary>
		public string walls;
		public UnityEngine.Color fonts;
		public UnityEngine.Color logo;
		public UnityEngine.Color buttons;
		public UnityEngine.Color icons;
		public UnityEngine.Color grid;

		/// <summary>
		/// Leaves colors as zeroed structs, which gives zero alpha, and leaves id and walls null.
		/// </summary>
		public Colors() {}
        /// <summary>
        /// Argument order matches SheetColors.labels, with walls as the only string among the color
        /// columns.
        /// </summary>
        public Colors(string id, bool hidden, UnityEngine.Color bkg, UnityEngine.Color bkgPad, UnityEngine.Color points, UnityEngine.Color ball, string walls, UnityEngine.Color fonts, UnityEngine.Color logo, UnityEngine.Color buttons, UnityEngine.Color icons, UnityEngine.Color grid)
        {
            this.id = id;
            this.hidden = hidden;
            this.bkg = bkg;
            this.bkgPad = bkgPad;
            this.points = points;
            this.ball = ball;
            this.walls = walls;
            this.fonts = fonts;
            this.logo = logo;
            this.buttons = buttons;
            this.icons = icons;
            this.grid = grid;
        }
    }

    /// <summary>
    /// Color theme table, addressed by position, by id string or by named property.
    /// </summary>
    public class SheetColors : System.Collections.IEnumerable
    {
        public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49, 0);
        public string[] labels = new string[] { "id", "hidden", "bkg", "bkgPad", "points", "ball", "walls", "fonts", "logo", "buttons", "icons", "grid" };
        /// <summary>
        /// Twelve rows, positions 0 to 11. Several rows share the same walls string, such as
        /// Seaweed and Warm Contrast.
        /// </summary>
        private Colors[] _rows = new Colors[] {
			new Colors("OML", false, new UnityEngine.Color(0.1647059f, 0.1647059f, 0.1647059f), new UnityEngine.Color(0.3372549f, 0.3372549f, 0.3372549f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "f7d408, 3ed7f7, 7fbf2b, a13dff, fc1da1", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.3372549f, 0.3372549f, 0.3372549f), new UnityEngine.Color(0.3372549f, 0.3372549f, 0.3372549f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.4039216f, 0.4039216f, 0.4039216f)),
        new Colors("Smooth Operator", false, new UnityEngine.Color(0.9215686f, 0.8588235f, 0.7686275f), new UnityEngine.Color(0.8745098f, 0.7803922f, 0.5921569f), new UnityEngine.Color(0.3803922f, 0.3803922f, 0.3803922f), new UnityEngine.Color(0.3803922f, 0.3803922f, 0.3803922f), "ffb01b, 83b5b4, 5f8055, bb82a5, f7593e", new UnityEngine.Color(0.4078431f, 0.4078431f, 0.4078431f), new UnityEngine.Color(0.3803922f, 0.3803922f, 0.3803922f), new UnityEngine.Color(0.4078431f, 0.4078431f, 0.4078431f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.6470588f, 0.6470588f, 0.6470588f)),
        new Colors("Hell", false, new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0.5490196f, 0.08235294f, 0.03921569f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "ffb90f, ff6b11, 7fbf2b, a13cfc, ff210f", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.5490196f, 0.08235294f, 0.03921569f), new UnityEngine.Color(0.5490196f, 0.08235294f, 0.03921569f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.6235294f, 0.6235294f, 0.6235294f)),
        new Colors("Aqua", false, new UnityEngine.Color(0.003921569f, 0.7098039f, 0.6980392f), new UnityEngine.Color(0.1960784f, 0.2509804f, 0.2509804f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "fc851d, fdc500, 84e901, a13cfc, ff210f", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.1960784f, 0.2509804f, 0.2509804f), new UnityEngine.Color(0.1960784f, 0.2509804f, 0.2509804f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.4980392f, 0.4980392f, 0.4980392f)),
        new Colors("Blue Ice", false, new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0.003921569f, 0.4117647f, 0.6f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "fc851d, 0dfff8, 01e94f, e7fd00, ff0da0", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.003921569f, 0.4117647f, 0.6f), new UnityEngine.Color(0.003921569f, 0.4117647f, 0.6f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.5137255f, 0.827451f, 1)),
        new Colors("Seaweed", false, new UnityEngine.Color(0.07843138f, 0.1411765f, 0.2313726f), new UnityEngine.Color(0.2156863f, 0.4039216f, 0.3490196f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "ffb01b, 39fffa, 83d500, ff3eb4, ff364e", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.2156863f, 0.4039216f, 0.3490196f), new UnityEngine.Color(0.2156863f, 0.4039216f, 0.3490196f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.1803922f, 0.5411765f, 0.6313726f)),
        new Colors("Warm Contrast", false, new UnityEngine.Color(0.2509804f, 0.1764706f, 0.2862745f), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "ffb01b, 39fffa, 83d500, ff3eb4, ff364e", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.4862745f, 0.4862745f, 0.4862745f)),
        new Colors("White Lines", false, new UnityEngine.Color(0.7490196f, 0.8235294f, 0.7137255f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0, 0, 0), "ffa705, 00b3f1, 72ad00, fe3eb3, ff364e", new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0.4862745f, 0.4862745f, 0.4862745f)),
        new Colors("Highest Contrast", false, new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.5254902f, 0.5254902f, 0.5254902f), "f7d408, 3ed7f7, 7fbf2b, a13dff, fc1da1", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.3333333f, 0.3333333f, 0.3333333f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0, 0.6627451f, 0.9019608f)),
        new Colors("Mono Grey Dark", false, new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0.345098f, 0.345098f, 0.345098f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "ffffff", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.345098f, 0.345098f, 0.345098f), new UnityEngine.Color(0.345098f, 0.345098f, 0.345098f), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1)),
        new Colors("SWAMP", false, new UnityEngine.Color(0.3568628f, 0.3568628f, 0.3568628f), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "7fbf2b", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.1921569f, 0.1921569f, 0.1921569f)),
        new Colors("Mono Black n Orange", false, new UnityEngine.Color(0.627451f, 0.627451f, 0.627451f), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(1, 1, 1), "ff9403", new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(0, 0, 0), new UnityEngine.Color(1, 1, 1), new UnityEngine.Color(0.345098f, 0.345098f, 0.345098f)),

        };

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SheetEnumerator(this);
        }

        public int Length
        {
            get { return _rows.Length; }
        }

        public Colors this[int idx]
        {
            get { return _rows[idx]; }
        }

        /// <summary>
        /// Returns the first row whose id equals the argument by ordinal, case-sensitive string
        /// comparison. For example, "Smooth Operator" finds row 1, while "SmoothOperator" or
        /// "smooth operator" finds nothing.
        /// </summary>
        public Colors this[string id]
        {
            get
            {
                // Linear scan in row order, so with duplicate ids the earlier row wins.
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i].id == id)
                    {
                        return _rows[i];
                    }
                }
                // Unknown ids, and null since no row has a null id, give null rather than
                // throwing, so callers must check the result.
                return null;
            }
        }

        /// <summary>
        /// Named accessors are fixed array positions, not id lookups. Inserting or reordering rows
        /// changes what each accessor returns. A theme with no row in this table gives null, as an
        /// unknown id does.
        /// </summary>
        public Colors OML { get { return _rows[0]; } }
		/// <summary>
		/// Property names drop the spaces of the ids, so they cannot be used as keys for the string
		/// indexer.
		/// </summary>
		public Colors SmoothOperator { get { return _rows[1]; } }
		public Colors BlackOnWhite { get { return null; } }
		public Colors Hell { get { return _rows[2]; } }
		public Colors Aqua { get { return _rows[3]; } }
		public Colors BlueIce { get { return _rows[4]; } }
		public Colors Crayons { get { return null; } }
		public Colors Seaweed { get { return _rows[5]; } }
		public Colors WarmContrast { get { return _rows[6]; } }
		public Colors WhiteLines { get { return _rows[7]; } }
		public Colors BarbieBacon { get { return null; } }
		public Colors HighestContrast { get { return _rows[8]; } }
		public Colors MonoHell { get { return null; } }
		public Colors MonoGreyDark { get { return _rows[9]; } }
		public Colors MonoGreyLight { get { return null; } }
		public Colors MonoGreen { get { return null; } }
		public Colors MonoBlue { get { return null; } }
		public Colors SWAMP { get { return _rows[10]; } }
		/// <summary>
		/// The highest position used is 11, the last row; each of the 12 rows is returned by
		/// exactly one named property.
		/// </summary>
		public Colors MonoBlackNOrange { get { return _rows[11]; } }
		public Colors ZumZum { get { return null; } }
		public Colors Lime { get { return null; } }
		/// <summary>
		/// Same position logic as SheetLevels' enumerator, over the color rows.
		/// </summary>
		private class SheetEnumerator : System.Collections.IEnumerator
        {
            SheetColors t;
            int idx = -1;

            public SheetEnumerator(SheetColors t)
            {
                this.t = t;
            }

            public bool MoveNext()
            {
                if (idx < t._rows.Length - 1)
                {
                    idx++;
                    return true;
                }
                return false;
            }

            public void Reset() { idx = -1; }
            public object Current { get { return t._rows[idx]; } }
        }

    }
    //=================================================

    public class Characters
    {
		/// <summary>
		/// Key for SheetCharacters' string indexer; lower-case in every row.
		/// </summary>
		public string id;
		public bool hidden;
		/// <summary>
		/// Listed in labels as "tex url" with a space, unlike the field name.
		/// </summary>
		public string texUrl;

		public Characters() {}
        /// <summary>
        /// Argument order matches SheetCharacters.labels: id, hidden, texUrl.
        /// </summary>
        public Characters(string id, bool hidden, string texUrl)
        {
            this.id = id;
            this.hidden = hidden;
            this.texUrl = texUrl;
        }
    }

    /// <summary>
    /// Player character table with the same access forms as SheetColors.
    /// </summary>
    public class SheetCharacters : System.Collections.IEnumerable
    {
        public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49, 0);
        public string[] labels = new string[] { "id", "hidden", "tex url" };

        /// <summary>
        /// Twelve rows; in each, texUrl is "player_" followed by the id, and hidden is false.
        /// </summary>
        private Characters[] _rows = new Characters[] {
			new Characters("bubble", false, "player_bubble"),
        new Characters("tadpole", false, "player_tadpole"),
        new Characters("fish", false, "player_fish"),
        new Characters("frog", false, "player_frog"),
        new Characters("bird", false, "player_bird"),
        new Characters("thumper", false, "player_thumper"),
        new Characters("rabbit", false, "player_rabbit"),
        new Characters("pulsar", false, "player_pulsar"),
        new Characters("orbiter", false, "player_orbiter"),
        new Characters("volvox", false, "player_volvox"),
        new Characters("starfish", false, "player_starfish"),
        new Characters("qube", false, "player_qube"),

        };

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SheetEnumerator(this);
        }

        public int Length
        {
            get { return _rows.Length; }
        }

        public Characters this[int idx]
        {
            get { return _rows[idx]; }
        }

        /// <summary>
        /// First exact, case-sensitive id match in row order, or null; for example "frog" returns
        /// row 3 and "Frog" returns null.
        /// </summary>
        public Characters this[string id]
        {
            get
            {
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i].id == id)
                    {
                        return _rows[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Each property reads a fixed position whose row id equals the property name, from bubble
        /// at 0 to qube at 11.
        /// </summary>
        public Characters bubble { get { return _rows[0]; } }
		public Characters tadpole { get { return _rows[1]; } }
		public Characters fish { get { return _rows[2]; } }
		public Characters frog { get { return _rows[3]; } }
		public Characters bird { get { return _rows[4]; } }
		public Characters thumper { get { return _rows[5]; } }
		public Characters rabbit { get { return _rows[6]; } }
		public Characters pulsar { get { return _rows[7]; } }
		public Characters orbiter { get { return _rows[8]; } }
		public Characters volvox { get { return _rows[9]; } }
		public Characters starfish { get { return _rows[10]; } }
		public Characters qube { get { return _rows[11]; } }
		/// <summary>
		/// Same enumeration rules as the other sheets: idx starts at -1 and stops at the last row.
		/// </summary>
		private class SheetEnumerator : System.Collections.IEnumerator
        {
            SheetCharacters t;
            int idx = -1;

            public SheetEnumerator(SheetCharacters t)
            {
                this.t = t;
            }

            public bool MoveNext()
            {
                if (idx < t._rows.Length - 1)
                {
                    idx++;
                    return true;
                }
                return false;
            }

            public void Reset() { idx = -1; }
            public object Current { get { return t._rows[idx]; } }
        }

    }
    //=================================================

    public class Prices
    {
		public string id;
		/// <summary>
		/// Whole-number amount with no unit stated here.
		/// </summary>
		public int cost;

		public Prices() {}
        /// <summary>
        /// Argument order matches SheetPrices.labels: id then cost.
        /// </summary>
        public Prices(string id, int cost)
        {
            this.id = id;
            this.cost = cost;
        }
    }

    /// <summary>
    /// Price table keyed by purchase id, with the same access forms as the other id-keyed sheets.
    /// </summary>
    public class SheetPrices : System.Collections.IEnumerable
    {
        public System.DateTime updated = new System.DateTime(2015, 6, 29, 7, 52, 49, 0);
        public string[] labels = new string[] { "id", "cost" };
        /// <summary>
        /// 28 rows whose costs never decrease: four at 5, four at 10, three each at 15, 20 and 25,
        /// two each at 30, 40 and 50, then 60 to 100 in steps of 10.
        /// </summary>
        private Prices[] _rows = new Prices[] {
			new Prices("purchase_1", 5),
        new Prices("purchase_2", 5),
        new Prices("purchase_3", 5),
        new Prices("purchase_4", 5),
        new Prices("purchase_5", 10),
        new Prices("purchase_6", 10),
        new Prices("purchase_7", 10),
        new Prices("purchase_8", 10),
        new Prices("purchase_9", 15),
        new Prices("purchase_10", 15),
        new Prices("purchase_11", 15),
        new Prices("purchase_12", 20),
        new Prices("purchase_13", 20),
        new Prices("purchase_14", 20),
        new Prices("purchase_15", 25),
        new Prices("purchase_16", 25),
        new Prices("purchase_17", 25),
        new Prices("purchase_18", 30),
        new Prices("purchase_19", 30),
        new Prices("purchase_20", 40),
        new Prices("purchase_21", 40),
        new Prices("purchase_22", 50),
        new Prices("purchase_23", 50),
        new Prices("purchase_24", 60),
        new Prices("purchase_25", 70),
        new Prices("purchase_26", 80),
        new Prices("purchase_27", 90),
        new Prices("purchase_28", 100),

        };

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SheetEnumerator(this);
        }

        public int Length
        {
            get { return _rows.Length; }
        }

        public Prices this[int idx]
        {
            get { return _rows[idx]; }
        }

        /// <summary>
        /// Exact id match or null; "purchase_9" returns row 8 with cost 15, while "purchase_0" or
        /// "purchase_29" return null.
        /// </summary>
        public Prices this[string id]
        {
            get
            {
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i].id == id)
                    {
                        return _rows[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Property purchase_n reads position n - 1; for example purchase_28 reads _rows[27], the
        /// last row, cost 100.
        /// </summary>
        public Prices purchase_1 { get { return _rows[0]; } }
		public Prices purchase_2 { get { return _rows[1]; } }
		public Prices purchase_3 { get { return _rows[2]; } }
		public Prices purchase_4 { get { return _rows[3]; } }
		public Prices purchase_5 { get { return _rows[4]; } }
		public Prices purchase_6 { get { return _rows[5]; } }
		public Prices purchase_7 { get { return _rows[6]; } }
		public Prices purchase_8 { get { return _rows[7]; } }
		public Prices purchase_9 { get { return _rows[8]; } }
		public Prices purchase_10 { get { return _rows[9]; } }
		public Prices purchase_11 { get { return _rows[10]; } }
		public Prices purchase_12 { get { return _rows[11]; } }
		public Prices purchase_13 { get { return _rows[12]; } }
		public Prices purchase_14 { get { return _rows[13]; } }
		public Prices purchase_15 { get { return _rows[14]; } }
		public Prices purchase_16 { get { return _rows[15]; } }
		public Prices purchase_17 { get { return _rows[16]; } }
		public Prices purchase_18 { get { return _rows[17]; } }
		public Prices purchase_19 { get { return _rows[18]; } }
		public Prices purchase_20 { get { return _rows[19]; } }
		public Prices purchase_21 { get { return _rows[20]; } }
		public Prices purchase_22 { get { return _rows[21]; } }
		public Prices purchase_23 { get { return _rows[22]; } }
		public Prices purchase_24 { get { return _rows[23]; } }
		public Prices purchase_25 { get { return _rows[24]; } }
		public Prices purchase_26 { get { return _rows[25]; } }
		public Prices purchase_27 { get { return _rows[26]; } }
		public Prices purchase_28 { get { return _rows[27]; } }
		/// <summary>
		/// Same enumeration rules as the other sheets, walking the price rows in table order.
		/// </summary>
		private class SheetEnumerator : System.Collections.IEnumerator
        {
            SheetPrices t;
            int idx = -1;

            public SheetEnumerator(SheetPrices t)
            {
                this.t = t;
            }

            public bool MoveNext()
            {
                if (idx < t._rows.Length - 1)
                {
                    idx++;
                    return true;
                }
                return false;
            }

            public void Reset() { idx = -1; }
            public object Current { get { return t._rows[idx]; } }
        }

    }
	//=================================================

    public class Missions : Mission
    {
        /// <summary>
        /// Leaves type, requirement and reward at whatever the Mission base class sets by default.
        /// </summary>
        public Missions() {}
        /// <summary>
        /// Assigns members that this class does not declare, so they come from the Mission base
        /// class; type takes a MissionBase.eType value.
        /// </summary>
        public Missions(MissionBase.eType type, int requirement, int reward)
        {
            this.type = type;
            this.requirement = requirement;
            this.reward = reward;
        }
    }
}
