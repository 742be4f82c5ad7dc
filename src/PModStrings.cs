/*
 * Turns game data into display text for the mod. It holds a table of the mod's own strings in
 * English and sometimes Japanese, and reads the game's localised text through GlobalWork. It also
 * converts frame counts at 30 per second to and from timer strings, and builds names for missions,
 * categories, props, cousins and models. The static constructor captures GlobalWork and the
 * mission-to-string-id map before any static member runs; the instance constructor builds the mod
 * string table and subscribes to the overworld start event. One dynamic entry reads the gameplay
 * and IL stats singletons, which are cached only when that event fires, so it needs the event to
 * have run once. Prop tag texts are built on first request in the language current then and kept
 * afterwards.
 */
using PMod.Category;
using PMod.Gameplay;
using PMod.Save;
using PMod.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static PMod.StartsMover;

namespace PMod
{
    /// <summary>
    /// A singleton MonoBehaviour, so DynamicString reaches the string table through
    /// PModStrings.Instance; the static members need no instance, but the mod string table and the
    /// cached singletons live on it.
    /// </summary>
    public class PModStrings : SingletonMonoBehaviour<PModStrings>
    {
        /// <summary>
        /// Runs before the first static member is used, so gWork is the GlobalWork instance of that
        /// moment. TUTORIAL and CANCER share one string id and so show the same name, and missions
        /// absent here make GetLocalMissionName return "???".
        /// </summary>
        static PModStrings()
        {
            gWork = GlobalWork.Instance;
            levelNameStringIDs = new Dictionary<DefineEnum.GAMEINFO_MIS, string>()
            {
                { DefineEnum.GAMEINFO_MIS.MAS1, "UI_ERT_006" },
                { DefineEnum.GAMEINFO_MIS.MAS2, "UI_ERT_007" },
                { DefineEnum.GAMEINFO_MIS.MAS3, "UI_ERT_009" },
                { DefineEnum.GAMEINFO_MIS.MAS4, "UI_ERT_011" },
                { DefineEnum.GAMEINFO_MIS.MAS5, "UI_ERT_012" },
                { DefineEnum.GAMEINFO_MIS.MAS6, "UI_ERT_013" },
                { DefineEnum.GAMEINFO_MIS.MAS7, "UI_ERT_014" },
                { DefineEnum.GAMEINFO_MIS.MAS8, "UI_ERT_015" },
                { DefineEnum.GAMEINFO_MIS.MAS9, "UI_ERT_016" },
                { DefineEnum.GAMEINFO_MIS.MTM, "UI_ERT_017" },
                { DefineEnum.GAMEINFO_MIS.CANCER, "UI_ERT_018" },
                { DefineEnum.GAMEINFO_MIS.CYGNUS, "UI_ERT_019" },
                { DefineEnum.GAMEINFO_MIS.CORONA, "UI_ERT_020" },
                { DefineEnum.GAMEINFO_MIS.PISCES, "UI_ERT_021" },
                { DefineEnum.GAMEINFO_MIS.VIRGO, "UI_ERT_022" },
                { DefineEnum.GAMEINFO_MIS.URSA, "UI_ERT_023" },
                { DefineEnum.GAMEINFO_MIS.GEMINI, "UI_ERT_027" },
                { DefineEnum.GAMEINFO_MIS.TAURUS, "UI_ERT_028" },
                { DefineEnum.GAMEINFO_MIS.NORTH_STAR, "UI_ERT_029" },
                { DefineEnum.GAMEINFO_MIS.ETERNAL1, "UI_ERT_030" },
                { DefineEnum.GAMEINFO_MIS.ETERNAL2, "UI_ERT_031" },
                { DefineEnum.GAMEINFO_MIS.ETERNAL3, "UI_ERT_032" },
                { DefineEnum.GAMEINFO_MIS.TUTORIAL, "UI_ERT_018" },
                { DefineEnum.GAMEINFO_MIS.ENDING, "UI_ERT_002" },
            };
        }

        private static GlobalWork gWork;
        /// <summary>
        /// Null until OnOverworldStart first runs; the KG_O_MSC_006 generator dereferences both
        /// this and ilStats.
        /// </summary>
        private PModGameplay gameplay;
        private ILStatsSave ilStats;

        public PModStrings()
        {
            // Keys are looked up by HasStringId and GetString; a repeated key in this initializer
            // would throw ArgumentException when the component is constructed. Entries holding {0}
            // are filled by whoever formats them.
            STRINGS = new Dictionary<string, PModString>()
            {
//
// GLOBAL
//
                { "PMOD_001", new ConstString("Sum of ILs", "ベストタイムの合計") },
                { "PMOD_002", new ConstString("Completions", "クリア回数") },
                { "PMOD_003", new ConstString("Attempts", "プレイ回数") },
                { "PMOD_004", new ConstString("Time played", "プレイ時間") },
                { "PMOD_005", new ConstString("Try to beat {0}.", "目標タイム{0}。") },
                { "PMOD_006", new ConstString("Just try your best.", "サッサトヤレヨ。") },
                { "PMOD_007", new ConstString("No splits saved yet.", "区間タイムが無いよ。") },
                { "PMOD_008", new ConstString("This stage has no splits.", "まだデータが無いよ。") },
// CATEGORIES
                { "PMOD_009", new ConstString("Any%") },
                { "PMOD_010", new ConstString("Any% (No Boost)", "ノーブースト") },
                { "PMOD_011", new ConstString("DQ", "ルール違反") },
// BEST CATS
                { "PMOD_012", new ConstString("boost") },
                { "PMOD_013", new ConstString("??") },
                { "PMOD_014", new ConstString("--") },
                { "PMOD_015", new ConstString("Max Size", "最大サイズ") },
                { "PMOD_016", new ConstString("Max Objects", "最多まきこみ") },
                { "PMOD_017", new ConstString("Min Object Types", "最少まきこみ") },
//
// PAUSE
//
                { "PMOD_018", new ConstString("1438 (Run 1)") },
                { "PMOD_019", new ConstString("1438 (Run 2)") },
                { "PMOD_020", new ConstString("RBA (Run 1)") },
                { "PMOD_021", new ConstString("RBA (Run 2)") },
//
// OPTIONS
//
                { "PMOD_022", new ConstString("Mod Settings") },
                { "PMOD_023", new ConstString("Timer Format") },
                { "PMOD_024", new ConstString("Default") },
                { "PMOD_025", new ConstString("0:00") },
                { "PMOD_026", new ConstString("0:00.0") },
                { "PMOD_027", new ConstString("0:00.00") },
                { "PMOD_028", new ConstString("Categories") },
                { "PMOD_029", new ConstString("All") },
                { "PMOD_030", new ConstString("1438") },
                { "PMOD_031", new ConstString("1438 (RBA)") },
                { "PMOD_032", new ConstString("Misc") },
                { "PMOD_033", new ConstString("Run In Background") },
                { "PMOD_034", new ConstString("Spawn Cousins") },
                { "PMOD_035", new ConstString("Spawn Presents") },
                { "PMOD_036", new ConstString("King First Messages") },
                { "PMOD_037", new ConstString("In-game Splits") },
                { "PMOD_038", new ConstString("Collected objects") },
                { "PMOD_039", new ConstString("Any% ({0})") },
                { "PMOD_040", new ConstString("100% ({0})") },
//
// UTILITIES
//
                { "PMOD_041", new ConstString("Ring", "指輪") },
                { "PMOD_042", new ConstString("Last attempt") },
                { "PMOD_043", new ConstString("Import PB") },
                { "PMOD_044", new ConstString("Confirm import") },
                { "PMOD_045", new ConstString("PB") },
                { "PMOD_046", new ConstString("Cancel import") },
                { "PMOD_047", new ConstString("{0} collected") },
//
// COUSINS
//
                { "PMOD_048", new ConstString("Cousin", "イトコ") },
//
// KATAMARI MODELS
//
                { "PMOD_049", new ConstString("Katamari Model", "塊") },
                { "PMOD_050", new ConstString("Rubber Ducky") },
                { "PMOD_051", new ConstString("Dreamy Guitar") },
//
// INFORMATION
//
                { "PMOD_TAG_001", new ConstString("¥198") },
                { "PMOD_TAG_002", new ConstString("¥980") },
                { "PMOD_TAG_003", new ConstString("{0} Posts") },
                { "PMOD_TAG_004", new ConstString("{0} Points") },
				{ "PMOD_TAG_005", new ConstString("Bamboo") },
                { "PMOD_TAG_006", new ConstString("Big") },
                { "PMOD_TAG_007", new ConstString("Bird") },
                { "PMOD_TAG_008", new ConstString("Black Bag") },
                { "PMOD_TAG_009", new ConstString("Blue") },
                { "PMOD_TAG_010", new ConstString("Blue Shirt") },
                { "PMOD_TAG_011", new ConstString("Bottle") },
                { "PMOD_TAG_012", new ConstString("Brown") },
                { "PMOD_TAG_013", new ConstString("Brown Bag") },
                { "PMOD_TAG_014", new ConstString("Brown Shirt") },
                { "PMOD_TAG_015", new ConstString("Building") },
                { "PMOD_TAG_016", new ConstString("Can") },
                { "PMOD_TAG_017", new ConstString("Chair") },
                { "PMOD_TAG_018", new ConstString("Drum") },
                { "PMOD_TAG_019", new ConstString("Fish") },
                { "PMOD_TAG_020", new ConstString("Flat") },
                { "PMOD_TAG_021", new ConstString("Flute") },
                { "PMOD_TAG_022", new ConstString("Food") },
                { "PMOD_TAG_023", new ConstString("Green") },
                { "PMOD_TAG_024", new ConstString("Grey") },
                { "PMOD_TAG_025", new ConstString("Meat") },
                { "PMOD_TAG_026", new ConstString("Orange") },
                { "PMOD_TAG_028", new ConstString("Plant") },
                { "PMOD_TAG_029", new ConstString("Red") },
                { "PMOD_TAG_031", new ConstString("Sign") },
                { "PMOD_TAG_032", new ConstString("Small") },
                { "PMOD_TAG_033", new ConstString("Solid") },
                { "PMOD_TAG_034", new ConstString("Striped") },
                { "PMOD_TAG_035", new ConstString("Yellow") },
                { "PMOD_TAG_036", new ConstString("館") },
                { "PMOD_TAG_037", new ConstString("お") },
                { "PMOD_TAG_038", new ConstString("ケ") },
                { "PMOD_TAG_039", new ConstString("し") },
                { "PMOD_TAG_040", new ConstString("ち") },
                { "PMOD_TAG_041", new ConstString("み") },
                { "PMOD_TAG_042", new ConstString("中") },
                { "PMOD_TAG_043", new ConstString("学") },
                { "PMOD_TAG_044", new ConstString("旅") },
                { "PMOD_TAG_045", new ConstString("發") },
// KING QUOTES
				{ "KG_O_MSC_006", new DynamicString(new string[] { "PMOD_005", "PMOD_006" }, roots => {
					// Evaluated on every lookup, not once: with a saved personal best for the
					// active run, the first root gets the PB time between the {#6} and {#0}
					// markers, otherwise the second root text is returned as it is.
					RunID active = gameplay.ActiveRunID();
					return ilStats.HasPB(active) ? string.Format(roots[0], "{#6}" + ilStats.PBString(active) + "{#0}") : roots[1];
				}) },
            };
            // Registers OnOverworldStart under this type's full name, "PMod.PModStrings", with 100
            // as the third argument; this handler is the only place that fills gameplay and
            // ilStats.
            EventBus.Instance.On(STARTS_MOVER_EVENT.OVERWORLD_START, GetType().ToString(), 100, OnOverworldStart);
        }

        public void OnOverworldStart(StartsMover startsMover)
        {
            // Fetches the singletons once; later overworld starts keep the cached references.
            if (gameplay == null)
            {
                gameplay = PModGameplay.Instance;
                ilStats = ILStatsSave.Instance;
            }
        }

        private Dictionary<string, PModString> STRINGS;

        /// <summary>
        /// Lets callers test an id before GetString, whose dictionary indexer throws
        /// KeyNotFoundException for an unknown id.
        /// </summary>
        public bool HasStringId(string id)
        {
            return STRINGS.ContainsKey(id);
        }

        /// <summary>
        /// Resolves through the entry's own GetLocaliseText, so a DynamicString runs its generator
        /// here and a ConstString falls back to English.
        /// </summary>
        public string GetString(string id, int lang) {
            return STRINGS[id].GetLocaliseText(lang);
        }

        /// <summary>
        /// Reads the game's localised text table held by GlobalWork, not the STRINGS table; lang is
        /// the integer value of a language.
        /// </summary>
        public static string GetLocalString(string stringID, int lang)
        {
            return gWork.localKingText.GetLocaliseText(stringID, lang);
        }

        /// <summary>
        /// Uses the language GlobalWork holds at call time.
        /// </summary>
        public static string GetLocalString(string stringID)
        {
            return gWork.localKingText.GetLocaliseText(stringID, (int)gWork.language);
        }

        /// <summary>
        /// Defaults to hundredths.
        /// </summary>
        public static string ConvertFramesToString(int frames)
        {
            return ConvertFramesToString(frames, TIMER_FORMAT_TAG.HUNDREDTHS);
        }

        /// <summary>
        /// Each coarser format truncates instead of rounding: 29 frames give 96 hundredths, printed
        /// as "0.96", "0.9" or "0". Minutes are never split into hours, so two hours, 216000
        /// frames, print as "120:00.00".
        /// </summary>
        public static string ConvertFramesToString(int frames, TIMER_FORMAT_TAG format)
        {
            int minutes = frames / 1800;    // 60 seconds per minute * 30 frames per second
            // Hundredths in whole numbers, so that truncating is of the exact value: 21 frames
            // are 70 hundredths, where a float gives 0.69999.
            int hundredths = (frames % 1800) * 10 / 3;
            // The hundredths format uses this value as it is: 1845 frames give 1 minute and 150
            // hundredths, so 1.5 seconds.
            double seconds = hundredths / 100d;

            string decimals = "";
            if (format == TIMER_FORMAT_TAG.SECONDS)
            {
                // Integer division drops the fraction before the conversion to double: 150
                // hundredths become 1 second.
                seconds = hundredths / 100;
                decimals = "";
            }
            else if (format == TIMER_FORMAT_TAG.TENTHS)
            {
                // Dropping the last digit first keeps tenths truncated: 150 / 10 = 15, then 1.5.
                seconds = hundredths / 10 / 10d;
                decimals = ".0";
            }
            else
            {
                decimals = ".00";
            }

            /* DYNAMIC FORMATTING STRINGS */
            string secondsFormat = minutes > 0 ? "00" : "0";
            // With minutes the seconds are padded to two digits, so 1845 frames give "1:01.50";
            // without, 45 frames give "1.50".
            string formatting = secondsFormat + decimals;

            // The invariant culture keeps "." as the decimal separator, which
            // ConvertStringToFrames expects when parsing.
            var fSeconds = seconds.ToString(formatting, CultureInfo.InvariantCulture);

            return minutes > 0 ? minutes + ":" + fSeconds : fSeconds;
        }

        private const int HOUR_FRAMES = 108000;   // 3600 seconds per hour * 30 frames per second

        /// <summary>
        /// Formats total play time as h:mm:ss once it reaches an hour, else m:ss, dropping any
        /// fraction of a second: 113445 frames give 1 hour and a remainder of 5445, so 3 minutes
        /// and 45 / 30 = 1 second, "1:03:01"; 1845 frames give "1:01".
        /// </summary>
        public static string ConvertFramesToPlaytimeString(int frames)
        {
            string str = "";
            bool hasHours = frames >= HOUR_FRAMES;

            if (hasHours)
            {
                int hours = frames / HOUR_FRAMES;
                frames = frames % HOUR_FRAMES;
                str += String.Format("{0}:", hours);
            }

            int minutes = frames / 1800;    // 60 seconds per minute * 30 frames per second
            int seconds = (frames % 1800) / 30;

            // Minutes get a leading zero only after an hour count.
            string fMins = minutes.ToString(hasHours ? "00" : "0");
            str += fMins + ":" + seconds.ToString("00");

            return str;
        }

        /// <summary>
        /// Inverse of ConvertFramesToString for "m:ss.ff" or "ss.ff". Seconds are rounded to the
        /// nearest frame, so "1:01.50" becomes 1800 + round(1.5 * 30) = 1845. Only the first colon
        /// is split, so an "h:mm:ss" string leaves "mm:ss" for Single.Parse, which throws
        /// FormatException. The decimal separator is always ".", whatever the culture.
        /// </summary>
        public static int ConvertStringToFrames(string str)
        {
            int minutes = 0, seconds = 0;

            if (str.Contains(":"))
            {
                int colon = str.IndexOf(':');
                minutes = Int32.Parse(str.Substring(0, colon));
                str = str.Substring(colon + 1);
            }

            // The seconds are parsed as a float, scaled to frames and rounded to the nearest:
            // "0.96" gives 28.8, so 29, the count that ConvertFramesToString printed as 0.96.
            seconds = (int)Math.Round(Single.Parse(str, CultureInfo.InvariantCulture) * 30f);

            return (minutes * 1800) + seconds;
        }

        /// <summary>
        /// Renders a signed difference as a coloured string: the time comes from the absolute value
        /// in hundredths, and gainedTime only picks between the two shades for each sign. For -45
        /// frames and gainedTime true the result is "-1.50" in Colors.GREEN. Math.Abs throws
        /// OverflowException for Int32.MinValue.
        /// </summary>
        public static string ConvertFramesToDelta(int frames, bool gainedTime = true)
        {
            string timeStr = ConvertFramesToString(Math.Abs(frames));

            string sign;
            string color;
            switch (Math.Sign(frames))
            {
                case -1:
                    sign = "-";
                    color = gainedTime ? Colors.GREEN : Colors.LIGHT_GREEN;
                    break;
                case 1:
                    sign = "+";
                    color = gainedTime ? Colors.LIGHT_RED : Colors.RED;
                    break;
                // Zero gets "=" and grey whatever gainedTime is.
                default:
                    sign = "=";
                    color = Colors.GREY;
                    break;
            }

            return AddColor(color, sign + timeStr);
        }

        /// <summary>
        /// Splits centimetres into metres and a remainder: 250 gives "2m50cm", 300 gives "3m", 45
        /// gives "45cm" and 0 gives "0cm".
        /// </summary>
        public static string CmToString(int cm)
        {
            int m = cm / 100;
            cm = cm % 100;

            if (m > 0 && cm == 0)
                return string.Format("{0}m", m);
            else
                return m > 0 ? string.Format("{0}m{1}cm", m, cm) : string.Format("{0}cm", cm);
        }

        public static string MmToString(int mm)
        {
            return StringHelper.ConvertSizeToStringNoSize(StringHelper.GetDiplayKatariSizeUnit(mm));
        }

        /// <summary>
        /// Wraps text in a Unity rich-text colour tag; color is inserted as given, such as a Colors
        /// constant.
        /// </summary>
        public static string AddColor(string color, string text)
        {
            return String.Format("<color={0}>{1}</color>", color, text);
        }

        private static Dictionary<DefineEnum.GAMEINFO_MIS, string> levelNameStringIDs;

        public static string GetLocalMissionName(DefineEnum.GAMEINFO_MIS mission)
        {
            // Missions absent from the map show "???" instead of throwing.
            return levelNameStringIDs.ContainsKey(mission) ? GetLocalString(levelNameStringIDs[mission]) : "???";
        }

        public static string GetLocalCategoryName(RunID runId)
        {
            // A null category instance yields "???"; otherwise the category builds its name from
            // the whole run id.
            AbstractCategory cat = CategoryHelper.GetCategoryInstance(runId.category);
            return cat == null ? "???" : cat.GetName(runId);
        }

        public static string GetLocalRunIDName(RunID runId)
        {
            string misName = GetLocalMissionName(runId.mission);
            string catName = GetLocalCategoryName(runId);
            // Both parts can be "???" independently, giving for example "???: ???" when neither
            // resolves.
            return $"{misName}: {catName}";
        }

        /// <summary>
        /// The index is zero-based while the string ids start at 1: index 0 gives "OT_OBJ_0001" and
        /// 956 gives "OT_OBJ_0957"; from index 9999 up the number has five digits.
        /// </summary>
        public static string GetPropNameStringID(int u16MonoNameIndex)
        {
            return String.Format("OT_OBJ_{0}", (u16MonoNameIndex + 1).ToString("0000"));
        }

        public static string GetLocalPropName(int u16MonoNameIndex)
        {
            return GetLocalString(GetPropNameStringID(u16MonoNameIndex));
        }

        public static string GetCousinNameId(COUSIN_TAG cousin)
        {
            // Offsets the enum value by 2 and pads to three digits: a value of 0 gives
            // "OT_KNG_002".
            return string.Format("OT_KNG_{0:D3}", (int) cousin + 2);
        }

        /// <summary>
        /// Models other than the three named cases are cast to a mission and looked up by number in
        /// levelNameStringIDs, so their enum values must equal mapped GAMEINFO_MIS values or the
        /// indexer throws KeyNotFoundException. The default label comes first but is taken only
        /// when no case matches.
        /// </summary>
        public static string GetKatamariModelNameId(KATAMARI_MODEL_TAG model)
        {
            switch (model)
            {
                default:
                    return levelNameStringIDs[(DefineEnum.GAMEINFO_MIS) model];
                case KATAMARI_MODEL_TAG.DEFAULT:
                    return "PMOD_024";
                case KATAMARI_MODEL_TAG.MARCY:
                    return GetCousinNameId(COUSIN_TAG.MARCY);
                case KATAMARI_MODEL_TAG.KURO:
                    return GetCousinNameId(COUSIN_TAG.KURO);
            }
        }

        /// <summary>
        /// Null until first requested; LoadPropUniqueTags fills it once.
        /// </summary>
        private static Dictionary<int, string> propUniqueTags;

        public static string GetLocalPropUniqueTag(int u16MonoNameIndex)
        {
            // Built on the first call, so every tag keeps the language current at that moment even
            // after the language changes.
            if (propUniqueTags == null) LoadPropUniqueTags();

            // Props without a tag return null, which GetLocalPropUniqueName treats as no suffix
            // and returns the bare name; tagged props read "name [tag]".
            return propUniqueTags.ContainsKey(u16MonoNameIndex) ? propUniqueTags[u16MonoNameIndex] : null;
        }

        public static string GetLocalPropUniqueName(int u16MonoNameIndex)
        {
            string propName = GetLocalPropName(u16MonoNameIndex);
            string propTag = GetLocalPropUniqueTag(u16MonoNameIndex);
            return propTag == null ? propName : $"{propName} [{propTag}]";
        }

        /// <summary>
        /// Keys are the same zero-based prop indexes that GetPropNameStringID takes, each present
        /// once, since a repeated key would make this initializer throw ArgumentException on the
        /// first tag request. Several props share one tag text, and the count tags have a number
        /// formatted in, so 226 gets PMOD_TAG_003 with 2.
        /// </summary>
        private static void LoadPropUniqueTags()
        {
            propUniqueTags = new Dictionary<int, string>()
            {
                { 957, GetLocalString("PMOD_013") },
                { 253, GetLocalString("UI_NIC_022") },
				{ 255, GetLocalString("UI_NIC_023") },
				{ 956, GetLocalString("PMOD_TAG_001") },
				{ 955, GetLocalString("PMOD_TAG_002") },
				{ 226, string.Format(GetLocalString("PMOD_TAG_003"), 2) },
				{ 228, string.Format(GetLocalString("PMOD_TAG_003"), 3) },
				{ 1168, string.Format(GetLocalString("PMOD_TAG_004"), 4) },
				{ 653, string.Format(GetLocalString("PMOD_TAG_004"), 6) },
				{ 1053, GetLocalString("PMOD_TAG_005") },
				{ 827, GetLocalString("PMOD_TAG_006") },
				{ 982, GetLocalString("PMOD_TAG_006") },
				{ 642, GetLocalString("PMOD_TAG_006") },
				{ 390, GetLocalString("PMOD_TAG_006") },
				{ 1051, GetLocalString("PMOD_TAG_007") },
				{ 1405, GetLocalString("PMOD_TAG_008") },
				{ 757, GetLocalString("PMOD_TAG_009") },
				{ 803, GetLocalString("PMOD_TAG_009") },
				{ 978, GetLocalString("PMOD_TAG_009") },
				{ 1305, GetLocalString("PMOD_TAG_009") },
				{ 645, GetLocalString("PMOD_TAG_009") },
				{ 1070, GetLocalString("PMOD_TAG_009") },
				{ 1180, GetLocalString("PMOD_TAG_009") },
				{ 1422, GetLocalString("PMOD_TAG_010") },
				{ 1317, GetLocalString("PMOD_TAG_011") },
				{ 977, GetLocalString("PMOD_TAG_012") },
				{ 1266, GetLocalString("PMOD_TAG_012") },
				{ 538, GetLocalString("PMOD_TAG_013") },
				{ 539, GetLocalString("PMOD_TAG_014") },
				{ 269, GetLocalString("PMOD_TAG_015") },
				{ 1364, GetLocalString("PMOD_TAG_015") },
				{ 751, GetLocalString("PMOD_TAG_016") },
				{ 184, GetLocalString("PMOD_TAG_016") },
				{ 29, GetLocalString("PMOD_TAG_017") },
				{ 669, GetLocalString("PMOD_TAG_018") },
				{ 476, GetLocalString("PMOD_TAG_019") },
				{ 916, GetLocalString("PMOD_TAG_020") },
				{ 331, GetLocalString("PMOD_TAG_020") },
				{ 668, GetLocalString("PMOD_TAG_021") },
				{ 947, GetLocalString("PMOD_TAG_022") },
				{ 809, GetLocalString("PMOD_TAG_023") },
				{ 758, GetLocalString("PMOD_TAG_023") },
				{ 1140, GetLocalString("PMOD_TAG_023") },
				{ 980, GetLocalString("PMOD_TAG_023") },
				{ 794, GetLocalString("PMOD_TAG_023") },
				{ 241, GetLocalString("PMOD_TAG_023") },
				{ 1178, GetLocalString("PMOD_TAG_023") },
				{ 633, GetLocalString("PMOD_TAG_024") },
				{ 1150, GetLocalString("PMOD_TAG_024") },
				{ 615, GetLocalString("PMOD_TAG_024") },
				{ 710, GetLocalString("PMOD_TAG_024") },
				{ 227, GetLocalString("PMOD_TAG_024") },
				{ 1337, GetLocalString("PMOD_TAG_025") },
				{ 284, GetLocalString("PMOD_TAG_026") },
				{ 875, GetLocalString("PMOD_TAG_028") },
				{ 808, GetLocalString("PMOD_TAG_029") },
				{ 801, GetLocalString("PMOD_TAG_029") },
				{ 55, GetLocalString("PMOD_TAG_029") },
				{ 177, GetLocalString("PMOD_TAG_029") },
				{ 188, GetLocalString("PMOD_TAG_029") },
				{ 644, GetLocalString("PMOD_TAG_029") },
				{ 1065, GetLocalString("PMOD_TAG_029") },
				{ 1179, GetLocalString("PMOD_TAG_029") },
				{ 701, GetLocalString("PMOD_TAG_029") },
				{ 198, GetLocalString("PMOD_TAG_029") },
				{ 715, GetLocalString("PMOD_TAG_029") },
				{ 1310, GetLocalString("PMOD_TAG_029") },
				{ 391, GetLocalString("PMOD_TAG_032") },
				{ 1347, GetLocalString("PMOD_TAG_031") },
				{ 641, GetLocalString("PMOD_TAG_031") },
				{ 873, GetLocalString("PMOD_TAG_032") },
				{ 983, GetLocalString("PMOD_TAG_032") },
				{ 1260, GetLocalString("PMOD_TAG_032") },
				{ 1205, GetLocalString("PMOD_TAG_032") },
				{ 787, GetLocalString("PMOD_TAG_032") },
				{ 1236, GetLocalString("PMOD_TAG_033") },
				{ 1372, GetLocalString("PMOD_TAG_033") },
				{ 1237, GetLocalString("PMOD_TAG_034") },
				{ 1371, GetLocalString("PMOD_TAG_034") },
				{ 842, GetLocalString("PMOD_TAG_035") },
				{ 802, GetLocalString("PMOD_TAG_035") },
				{ 1218, GetLocalString("PMOD_TAG_035") },
				{ 979, GetLocalString("PMOD_TAG_035") },
				{ 976, GetLocalString("PMOD_TAG_035") },
				{ 421, GetLocalString("PMOD_TAG_035") },
				{ 1398, GetLocalString("PMOD_TAG_035") },
				{ 1370, GetLocalString("PMOD_TAG_036") },
				{ 1368, GetLocalString("PMOD_TAG_037") },
				{ 1274, GetLocalString("PMOD_TAG_038") },
				{ 1367, GetLocalString("PMOD_TAG_039") },
				{ 1366, GetLocalString("PMOD_TAG_040") },
				{ 617, GetLocalString("PMOD_TAG_041") },
				{ 1052, GetLocalString("PMOD_TAG_042") },
				{ 1277, GetLocalString("PMOD_TAG_043") },
				{ 1369, GetLocalString("PMOD_TAG_044") },
				{ 1054, GetLocalString("PMOD_TAG_045") }
            };
        }

        /// <summary>
        /// A fixed text per language, keyed by the integer value of DefineEnum.LANGUAGE; both
        /// constructors add English, so the fallback lookup always finds it.
        /// </summary>
        public class ConstString : PModString
        {
            private Dictionary<int, string> translations = new Dictionary<int, string>();

            public ConstString(string en)
            {
                AddTranslation(DefineEnum.LANGUAGE.ENGLISH, en);
            }

            public ConstString(string en, string jp)
            {
                AddTranslation(DefineEnum.LANGUAGE.ENGLISH, en);
                AddTranslation(DefineEnum.LANGUAGE.JAPANESE, jp);
            }

            public string GetLocaliseText(int lang)
            {
                string text;
                // Any language without its own entry falls back to English, which both
                // constructors add.
                return translations.TryGetValue(lang, out text) ? text : translations[(int)DefineEnum.LANGUAGE.ENGLISH];
            }

            private void AddTranslation(DefineEnum.LANGUAGE lang, string str)
            {
                // Dictionary.Add throws on a repeated language, which neither constructor causes
                // since each adds distinct languages.
                translations.Add((int)lang, str);
            }
        }

        /// <summary>
        /// Computed on every lookup: the root ids are resolved in the requested language, in order,
        /// and handed to the generator as an array, so roots[0] is the first id's text. Each root
        /// must be a key of STRINGS, or GetString throws.
        /// </summary>
        public class DynamicString : PModString
        {
            private string[] rootIds;
            private Func<string[], string> generator;

            public DynamicString(string[] rootIds, Func<string[], string> generator)
            {
                this.generator = generator;
                this.rootIds = rootIds;
            }

            public string GetLocaliseText(int lang)
            {
                return generator(rootIds.Select(id => PModStrings.Instance.GetString(id, lang)).ToArray());
            }
        }

        /// <summary>
        /// Common contract for STRINGS entries: a text for an integer language value.
        /// </summary>
        public interface PModString
        {
            string GetLocaliseText(int lang);
        }
    }
}
