/*
 * Checks the mod's text helpers: localised lookups through GlobalWork's text table, conversions
 * between frame counts and time strings at 30 frames a second, coloured delta strings, centimetre
 * lengths and the name ids for runs, missions, props, cousins and katamari models. Tests that read
 * game text call Play.Start first, which resets the host and starts a game in a fresh save folder;
 * the pure conversion tests do not.
 */
using System.Globalization;
using DefineEnum;
using PMod.Category;
using PMod.Save;
using PMod.UI;
using Xunit;

namespace PMod.Tests
{
    public class TextTests
    {
        [Fact]
        public void ModIdsComeFromItsTableInTheGamesLanguageAndGameIdsFromTheGame()
        {
            Play.Start();
            var text = GlobalWork.Instance.localKingText;
            // Mod ids and game ids go through the same table; PMOD_043 gives its English text even
            // when Japanese is asked.
            Assert.Equal("Completions", text.GetLocaliseText("PMOD_002", (int)LANGUAGE.ENGLISH));
            Assert.Equal("クリア回数", text.GetLocaliseText("PMOD_002", (int)LANGUAGE.JAPANESE));
            Assert.Equal("Import PB", text.GetLocaliseText("PMOD_043", (int)LANGUAGE.JAPANESE));
            Assert.Equal("Ursa Major", text.GetLocaliseText("UI_ERT_023", (int)LANGUAGE.ENGLISH));
        }

        [Fact]
        public void TimeAndSizeText()
        {
            // At 30 frames a second, 1845 frames is 61.5 seconds, so a minute part appears.
            Assert.Equal("1:01.50", PModStrings.ConvertFramesToString(1845));
            Assert.Equal("1.5", PModStrings.ConvertFramesToString(45, TIMER_FORMAT_TAG.TENTHS));
            Assert.Equal("1:01", PModStrings.ConvertFramesToString(1845, TIMER_FORMAT_TAG.SECONDS));
            // 112500 frames is 3750 seconds, or 1:02:30; with no hours, as 4500 frames shows, the
            // hour part is left out.
            Assert.Equal("1:02:30", PModStrings.ConvertFramesToPlaytimeString(112500));
            Assert.Equal("2:30", PModStrings.ConvertFramesToPlaytimeString(4500));
            Assert.Equal(PModStrings.AddColor(Colors.GREEN, "-1.00"), PModStrings.ConvertFramesToDelta(-30));
            Assert.Equal(PModStrings.AddColor(Colors.RED, "+1.00"), PModStrings.ConvertFramesToDelta(30, false));
            Assert.Equal(PModStrings.AddColor(Colors.GREY, "=0.00"), PModStrings.ConvertFramesToDelta(0));
            Assert.Equal(1845, PModStrings.ConvertStringToFrames("1:01.50"));
            // Whole metres and the centimetre remainder, each left out when zero.
            Assert.Equal("2m50cm", PModStrings.CmToString(250));
            Assert.Equal("3m", PModStrings.CmToString(300));
            Assert.Equal("45cm", PModStrings.CmToString(45));
        }

        [Fact]
        public void EveryFrameOfAMinuteTruncatesItsExactTime()
        {
            // 1800 frames is one minute, so no case reaches the minute part.
            for (int frames = 0; frames < 1800; frames++)
            {
                // Integer division truncates: frame 1 is 3.33 hundredths exactly, so it must print
                // 0.03, and tenths 0.0.
                int hundredths = frames * 100 / 30;
                Assert.Equal($"{hundredths / 100}.{hundredths % 100:00}", PModStrings.ConvertFramesToString(frames));
                Assert.Equal($"{hundredths / 100}.{hundredths / 10 % 10}", PModStrings.ConvertFramesToString(frames, TIMER_FORMAT_TAG.TENTHS));
            }
        }

        [Fact]
        public void TimeTextRoundTripsUnderAnotherCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // German culture uses a comma as decimal separator, so both directions must ignore
                // the current culture; 83.5 seconds is 2505 frames.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(2505, PModStrings.ConvertStringToFrames("1:23.50"));
                Assert.Equal("1:23.50", PModStrings.ConvertFramesToString(2505));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RunMissionPropAndModelNames()
        {
            Play.Start();
            Assert.Equal("Ursa Major: Max Size", PModStrings.GetLocalRunIDName(new RunID(GAMEINFO_MIS.URSA, CATEGORY_TAG.MAX_SIZE)));
            Assert.Equal("???", PModStrings.GetLocalMissionName((GAMEINFO_MIS)99));
            // Prop ids count from one, so index 957 becomes OT_OBJ_0958.
            Assert.Equal("OT_OBJ_0958 [??]", PModStrings.GetLocalPropUniqueName(957));
            Assert.Equal("OT_OBJ_0001", PModStrings.GetLocalPropUniqueName(0));
            Assert.Equal("OT_KNG_003", PModStrings.GetCousinNameId(COUSIN_TAG.KURO));
            Assert.Equal("PMOD_024", PModStrings.GetKatamariModelNameId(KATAMARI_MODEL_TAG.DEFAULT));
            Assert.Equal("OT_KNG_002", PModStrings.GetKatamariModelNameId(KATAMARI_MODEL_TAG.MARCY));
            // A mission value cast to a model tag resolves to that mission's name id.
            Assert.Equal("UI_ERT_023", PModStrings.GetKatamariModelNameId((KATAMARI_MODEL_TAG)GAMEINFO_MIS.URSA));
        }
    }
}
