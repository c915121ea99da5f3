/*
 * Holds the application's fixed settings: reference and minimum client window sizes, web
 * addresses, default guide text, auto-chat key tables, and a tree of folder and file paths. The
 * paths start from the folder of the entry assembly and build downward through Data and Game
 * subfolders. Static fields are initialized in textual order, so each path field must stay below
 * the field it combines from, or it would read null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AutoLoL.Shared
{
    public class Constants
    {
        /// <summary>
        /// These are const, so their values are copied into any assembly that uses them; changing
        /// one means rebuilding those callers too. Base and minimum sizes share the same 1.6 aspect
        /// ratio (1280 / 800 and 1024 / 640), with the minimum at 80% of the base.
        /// </summary>
        public const double BASE_CLIENT_WIDTH = 1280.0;
        public const double BASE_CLIENT_HEIGHT = 800.0;

        public const double MIN_CLIENT_WIDTH = 1024.0;
        public const double MIN_CLIENT_HEIGHT = 640.0;

        public const string NEWS_PAGE_URL = "http://news.example/apps/autolol/News2.htm";

        public const int AUTOCHAT_MIN_INTERVAL = 2;

        /// <summary>
        /// The text uses BBCode, with a [br] tag plus a CRLF for each line break.
        /// </summary>
        public const string DEFAULT_BUILD_GUIDE = "[h1]Guide[/h1]\r\n" +
            "[br]\r\n" +
            "[b]Welcome summoner![/b][br]\r\n" +
            "[br]\r\n" +
            "You can use this window to add a [i]Guide[/i] to your [i]Champion Build[/i].[br]\r\n" +
            "We support some [url=http://en.wikipedia.org/wiki/BBCode]BBCode[/url] tags you can use to [color=red][size=1]make[/size][/color] [color=blue][size=2]your[/size][/color] [color=green][size=3]guide[/size][/color] [color=orange][size=4]look[/size][/color] [color=pink][size=5]awesome![/size][/color][br]\r\n" +
            "[br]\r\n" +
            "Click the [i]Edit[/i] button to start editing your guide right now or press the [i]Help[/i] button if you need help.[br]\r\n" +
            "[br]\r\n" +
            "Have fun![br]\r\n" +
            "The AutoLoL team";

        /// <summary>
        /// This is a plain static field, not a const, so it can be switched on at run time.
        /// </summary>
        public static bool IS_DEBUGGING_ENABLED = false;

        /// <summary>
        /// The date is appended when the class is first initialized, so the query string changes
        /// from day to day. ToShortDateString follows the current culture, so its format depends on
        /// the machine's regional settings.
        /// </summary>
        public static string UPDATES_URL = "http://news.example/apps/autolol/updates/Updates2.xml?nocache=" + DateTime.Now.ToShortDateString();

        /// <summary>
        /// Keys are Keys enum values cast to int, so a lookup must cast its key the same way.
        /// </summary>
        public static readonly Dictionary<int, string> AUTOCHAT_MODIFIER_KEYS = new Dictionary<int, string>() {
            { (int)Keys.LControlKey, "Left Control" },
            { (int)Keys.LMenu, "Left Alt" },
            { (int)Keys.LShiftKey, "Left Shift" },
            { (int)Keys.RControlKey, "Right Control" },
            { (int)Keys.RMenu, "Right Alt" },
            { (int)Keys.RShiftKey, "Right Shift" },
        };

        /// <summary>
        /// Each key is an array of six key codes. Arrays compare by reference, so a newly built
        /// array will not match any entry; find entries by enumerating the dictionary instead.
        /// </summary>
        public static readonly Dictionary<int[], string> AUTOCHAT_KEYS = new Dictionary<int[], string>() {
            { new int[] { (int)Keys.D1, (int)Keys.D2, (int)Keys.D3, (int)Keys.D4, (int)Keys.D5, (int)Keys.D6 }, "1 2 3 4 5 6" },
            { new int[] { (int)Keys.Q, (int)Keys.W, (int)Keys.E, (int)Keys.R, (int)Keys.T, (int)Keys.Y }, "a s d z x c (Qwerty)" },
            { new int[] { (int)Keys.A, (int)Keys.Z, (int)Keys.E, (int)Keys.R, (int)Keys.T, (int)Keys.Y }, "q s d w x c (Azerty)" },
            { new int[] { (int)Keys.Q, (int)Keys.W, (int)Keys.E, (int)Keys.R, (int)Keys.T, (int)Keys.Z }, "a s d y x c (Qwertz)" },
            { new int[] { (int)Keys.NumPad1, (int)Keys.NumPad2, (int)Keys.NumPad3, (int)Keys.NumPad4, (int)Keys.NumPad5, (int)Keys.NumPad6 }, "1 2 3 4 5 6 (Numpad)" },
        };

        /// <summary>
        /// Both this and the executable path are taken from the entry assembly, not from this
        /// library, so they describe whichever program started the process.
        /// </summary>
        public static readonly Version APPLICATION_VERSION = Assembly.GetEntryAssembly().GetName().Version;

        public static readonly string APPLICATION_EXECUTEABLE = Assembly.GetEntryAssembly().Location;
        /// <summary>
        /// Every folder path below is built from this directory.
        /// </summary>
        public static readonly string APPLICATION_DIRECTORY = Path.GetDirectoryName(APPLICATION_EXECUTEABLE);

        public static readonly string BUILDS_DIRECTORY = Path.Combine(APPLICATION_DIRECTORY, "Builds");

        public static readonly string DATA_DIRECTORY = Path.Combine(APPLICATION_DIRECTORY, "Data");

        public static readonly string IMAGES_DIRECTORY = Path.Combine(DATA_DIRECTORY, "Images");
        public static readonly string SOUNDS_DIRECTORY = Path.Combine(DATA_DIRECTORY, "Sounds");

        public static readonly string ERROR_SOUND = Path.Combine(SOUNDS_DIRECTORY, "Chord.wav");

        public static readonly string UTILITIES_DIRECTORY = Path.Combine(DATA_DIRECTORY, "Utilities");

        /// <summary>
        /// Path.Combine with three parts puts the executable inside its own tool subfolder.
        /// </summary>
        public static readonly string UTILITIES_NCONVERT_EXE = Path.Combine(UTILITIES_DIRECTORY, "NConvert", "nconvert.exe");
        public static readonly string UTILITIES_LOLSKINTOOL_EXE = Path.Combine(UTILITIES_DIRECTORY, "lolskintool_0.4.07", "lolskintool.exe");

        public static readonly string XML_DIRECTORY = Path.Combine(DATA_DIRECTORY, "XML");
        public static readonly string VERSION_XML_FILE = Path.Combine(XML_DIRECTORY, "Version.xml");

        public static readonly string GAME_DIRECTORY = Path.Combine(DATA_DIRECTORY, "Game");

        public static readonly string CHAMPIONS_DIRECTORY = Path.Combine(GAME_DIRECTORY, "Champions");
        public static readonly string CHAMPIONS_XML_FILE = Path.Combine(CHAMPIONS_DIRECTORY, "Champions.xml");

        public static readonly string ITEMS_DIRECTORY = Path.Combine(GAME_DIRECTORY, "Items");
        public static readonly string ITEMS_XML_FILE = Path.Combine(ITEMS_DIRECTORY, "Items.xml");

        public static readonly string MASTERIES_DIRECTORY = Path.Combine(GAME_DIRECTORY, "Masteries");
        public static readonly string MASTERIES_XML_FILE = Path.Combine(MASTERIES_DIRECTORY, "Masteries.xml");

        public static readonly string SPELLS_DIRECTORY = Path.Combine(GAME_DIRECTORY, "Spells");
        public static readonly string SPELLS_XML_FILE = Path.Combine(SPELLS_DIRECTORY, "Spells.xml");

        public static readonly string TEMP_DIRECTORY = Path.Combine(APPLICATION_DIRECTORY, "Temp");
    }
}
