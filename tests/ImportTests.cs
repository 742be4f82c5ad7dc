/*
 * Drives the PB import through the overworld simulated by Play: each typed key updates the entry,
 * which shows red while incomplete and green once it parses; X records it, and Back or a planet
 * change drops it. Starting twice on the same folder acts as a restart that reads back the earlier
 * save. Other tests cover the king's line that names a PB, the save round trip of options and IL
 * stats, parsing score text, and how the Sum of ILs adds up PBs.
 */
using DefineEnum;
using PMod.Category;
using PMod.Overworld;
using PMod.Save;
using PMod.Score;
using PMod.Stats;
using Xunit;

namespace PMod.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// These keys type "1:23.50": Semicolon gives the colon and Period the decimal point, as
        /// the PB shown later proves.
        /// </summary>
        static readonly string[] TYPE_1_23_50 =
            { "key Alpha1", "key Semicolon", "key Alpha2", "key Alpha3", "key Period", "key Alpha5", "key Alpha0" };

        [Fact]
        public void TypedPbIsRecordedOrRejectedOrCancelled()
        {
            var game = Play.Start();
            string typing = game.Run("hover URSA", "press Back", "key Alpha1", "key Semicolon");
            Assert.Contains("Cancel import", typing);
            Assert.Contains("Confirm import", typing);
            // "1:" cannot be parsed yet, so it is red; "1:2" can, so it turns green, and Backspace
            // takes it back to red.
            Assert.Contains("PB | <color=" + UI.Colors.RED + ">1:</color>", typing);
            Assert.Contains("PB | <color=" + UI.Colors.GREEN + ">1:2</color>", game.Run("key Alpha2"));
            Assert.Contains("PB | <color=" + UI.Colors.RED + ">1:</color>", game.Run("key Backspace"));
            // X on the unparseable "1:" plays the brake sound; the Back that follows cancels, and
            // the PB stays "--".
            Assert.Contains("sound: brake", game.Run("press X"));
            Assert.Contains("PB | --", game.Run("press Back"));
            // The second Back reopens the entry and Alpha5 is typed, but the planet change drops
            // it, so on hovering again the PB is still unset.
            Assert.Contains("PB | --", game.Run("press Back", "key Alpha5", "planet MOON", "hover URSA"));

            game.Run("press Back");
            game.Run(TYPE_1_23_50);
            string recorded = game.Run("press X");
            Assert.Contains("PB | 1:23.50", recorded);
            // With only one PB in its category, the Sum of ILs equals that PB.
            Assert.Contains("Sum of ILs | 1:23.50", recorded);
            Assert.Contains("Import PB", recorded);
        }

        [Fact]
        public void SizePbIsKeptAfterTheGameRestarts()
        {
            string folder = Play.NewFolder();
            var game = Play.Start(folder);
            // Two Y presses go from Any% to Max Size, so a size is typed: Alpha2, M, Alpha5,
            // Alpha0, C, M gives "2m50cm".
            game.Run("hover URSA", "press Y", "press Y", "press Back", "key Alpha2", "key M", "key Alpha5", "key Alpha0", "key C", "key M", "press X");
            // The second Play.Start on the same folder reads the saved PB back; Max Size has to be
            // chosen again before it shows.
            Assert.Contains("PB | 2m50cm", Play.Start(folder).Run("hover URSA", "press Y", "press Y"));
        }

        [Fact]
        public void KingLineNamesThePickedRunsPb()
        {
            var game = Play.Start();
            Assert.Equal("text: Just try your best.", game.Run("hover MAS2", "pick", "text KG_O_MSC_006").Split('\n')[0]);
            game.Run("return", "hover URSA", "press Back");
            game.Run(TYPE_1_23_50);
            string said = game.Run("press X", "pick", "text KG_O_MSC_006");
            // Once a PB exists, the line names it with {#6} and {#0} around the time, instead of
            // the line without a PB.
            Assert.Equal("text: Try to beat {#6}1:23.50{#0}.", said.Split('\n')[0]);
        }

        [Fact]
        public void ModOptionsAndStatsAreWrittenAndReadBack()
        {
            string folder = Play.NewFolder();
            Play.Start(folder);
            var saveFile = XmlSaveFile.Instance;
            saveFile.saveData.modOptions.cousin = COUSIN_TAG.KURO;
            saveFile.saveData.modOptions.katamariModel = KATAMARI_MODEL_TAG.MARCY;
            // presentA and presentB share the value 4, and ActivePresents returns it once.
            saveFile.saveData.modOptions.presentA = (PRESENT_TAG)4;
            saveFile.saveData.modOptions.presentB = (PRESENT_TAG)4;
            saveFile.saveData.modOptions.splitsCollection = (SPLITS_COLL_TAG)2;
            // 112500 at 30 to the second is 3750 s, which the table shows as 1:02:30.
            saveFile.saveData.ilStats[new RunID(GAMEINFO_MIS.MAS3, CATEGORY_TAG.ANY)] = new ILStats { completions = 3, timePlayed = 112500 };
            saveFile.Save();

            Play.Start(folder);
            var overworld = PModOverworld.Instance;
            Assert.Equal((int)COUSIN_TAG.KURO, overworld.ActiveCousin());
            Assert.Equal((int)KATAMARI_MODEL_TAG.MARCY, overworld.ActiveKatamariModel());
            Assert.Equal(new[] { 4 }, overworld.ActivePresents());
            Assert.Equal((SPLITS_COLL_TAG)2, overworld.ActiveSplitsCollectionTag());
            var table = ILStatsManager.Instance.MissionStatsTable(new RunID(GAMEINFO_MIS.MAS3, CATEGORY_TAG.ANY));
            Assert.Equal(new[] { "PB", "--", "Sum of ILs", "--", "Completions", "3", "Attempts", "0", "Time played", "1:02:30" }, table);

            XmlSaveFile.Instance.saveData.modOptions.katamariModel = KATAMARI_MODEL_TAG.NONE;
            XmlSaveFile.Instance.saveData.modOptions.presentB = PRESENT_TAG.NONE;
            // These read the live save data without a restart: NONE gives no model, and clearing
            // presentB leaves presentA's 4.
            Assert.Null(overworld.ActiveKatamariModel());
            Assert.Equal(new[] { 4 }, overworld.ActivePresents());
        }

        /// <summary>
        /// Times count thirtieths of a second: 83.5 s × 30 = 2505 and 45.1 s × 30 = 1353. Sizes
        /// count cm. Each bad text, hours among them, parses to null.
        /// </summary>
        [Theory]
        [InlineData(SCORE_TAG.TIME, "1:23.50", 2505, "1:02:30")]
        [InlineData(SCORE_TAG.TIME, "45.10", 1353, "")]
        [InlineData(SCORE_TAG.SIZE, "2m50cm", 250, "2m50")]
        [InlineData(SCORE_TAG.SIZE, "3m", 300, "cm")]
        [InlineData(SCORE_TAG.SIZE, "45cm", 45, "m")]
        [InlineData(SCORE_TAG.OBJECTS, "57", 57, "12a")]
        public void ScoreTextParsesBackToTheSameScore(SCORE_TAG tag, string text, int value, string bad)
        {
            Play.Start();
            var score = AbstractScore.ParseImport(tag, text);
            Assert.Equal(value, score.value);
            Assert.Equal(text, score.ToString());
            Assert.Null(AbstractScore.ParseImport(tag, bad));
        }

        [Fact]
        public void SumOfIlsAddsTheCategorysPbsAndALaterImportReplacesAPb()
        {
            Play.Start();
            var stats = ILStatsManager.Instance;
            var ursa = new RunID(GAMEINFO_MIS.URSA, CATEGORY_TAG.MAX_OBJECTS);
            stats.RecordImportedRun(ursa, AbstractScore.ParseImport(SCORE_TAG.OBJECTS, "57"));
            // The later import, 40, replaces 57 even though it is lower.
            stats.RecordImportedRun(ursa, AbstractScore.ParseImport(SCORE_TAG.OBJECTS, "40"));
            stats.RecordImportedRun(new RunID(GAMEINFO_MIS.MAS1, CATEGORY_TAG.MAX_OBJECTS), AbstractScore.ParseImport(SCORE_TAG.OBJECTS, "12"));
            stats.RecordImportedRun(new RunID(GAMEINFO_MIS.MAS1, CATEGORY_TAG.MIN_OBJECT_TYPES), AbstractScore.ParseImport(SCORE_TAG.OBJECTS, "3"));
            var table = stats.MissionStatsTable(ursa);
            Assert.Equal("40", table[1]);
            // The sum adds URSA's 40 and MAS1's 12 from MAX_OBJECTS; MAS1's MIN_OBJECT_TYPES score
            // is left out. Indexes 1 and 3 are the PB and sum values in the table's label/value
            // layout.
            Assert.Equal("52", table[3]);
        }
    }
}
