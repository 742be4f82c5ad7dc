/*
 * Exercises the mod's core pieces without the game: the event bus's handler order, handlers added
 * during an emit, a throwing handler, the F10 FPS toggle, RunID's splits-line round trip, and a
 * mod option's names and wrap-around. Most tests start from Host.Reset or Play.Start so that state
 * left by earlier tests is dropped first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DefineEnum;
using PMod.Category;
using PMod.Save;
using PMod.UI;
using Xunit;

namespace PMod.Tests
{
    public class CoreTests
    {
        [Fact]
        public void HandlersRunByDescendingPriorityHoweverFarApart()
        {
            // Host.Reset drops the singletons that are not from the host's own assembly, so the
            // handlers counted below should be only the ones this test adds.
            Host.Reset();
            var order = new List<int>();
            // The two extremes sit among small values, so the expected order only comes out if
            // priorities are compared, since subtracting them would overflow, e.g. int.MaxValue -
            // (-3).
            foreach (int priority in new[] { int.MinValue, 5, int.MaxValue, -3 })
            {
                // foreach gives each pass its own priority variable, so each handler records the
                // priority it was registered with.
                EventBus.Instance.On(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, "test", priority, kind => order.Add(priority));
            }
            EventBus.Instance.Emit(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, StartsMover.STAR_KIND.MOON);
            Assert.Equal(new[] { int.MaxValue, 5, -3, int.MinValue }, order);
        }

        [Fact]
        public void HandlerAddedDuringEmitRunsFromTheNextEmitAndTheRestStillRun()
        {
            Host.Reset();
            var order = new List<string>();
            EventBus.Instance.On(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, "adder", 1, kind =>
            {
                order.Add("adder");
                // The adder registers a higher-priority handler while the bus is emitting; the
                // first emit must neither run it nor stop before "last".
                EventBus.Instance.On(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, "added", 2, k => order.Add("added"));
            });
            EventBus.Instance.On(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, "last", 0, kind => order.Add("last"));
            EventBus.Instance.Emit(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, StartsMover.STAR_KIND.MOON);
            Assert.Equal(new[] { "adder", "last" }, order);
            order.Clear();
            EventBus.Instance.Emit(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, StartsMover.STAR_KIND.MOON);
            // "added" (priority 2) now runs before "adder" (1). Each emit makes the adder register
            // one more "added", which only runs from the emit after.
            Assert.Equal(new[] { "added", "adder", "last" }, order);
        }

        [Fact]
        public void ThrowingHandlerIsLoggedAndTheNextStillRuns()
        {
            Host.Reset();
            // Debug.Log writes to Console.Error, so standard error is swapped for a StringWriter;
            // the finally puts it back even if Emit throws.
            var error = Console.Error;
            var log = new StringWriter();
            bool ran = false;
            // The thrower has priority 1, so it runs before "next" (0); "next" can only run if the
            // exception is caught.
            EventBus.Instance.On(STRING_EVENT.OVERWORLD_PB_IMPORT_VALUE_CHANGE, "thrower", 1, data => { throw new InvalidOperationException("boom"); });
            EventBus.Instance.On(STRING_EVENT.OVERWORLD_PB_IMPORT_VALUE_CHANGE, "next", 0, data => ran = true);
            try
            {
                Console.SetError(log);
                EventBus.Instance.Emit(STRING_EVENT.OVERWORLD_PB_IMPORT_VALUE_CHANGE, new StringEventData());
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.True(ran);
            Assert.Contains("handler label: thrower", log.ToString());
            Assert.Contains("boom", log.ToString());
        }

        [Fact]
        public void F10FlipsTheFpsDisplayInItsFrameOnly()
        {
            var game = Play.Start();
            // Host.RunFrame leaves a key down for one frame only, so the display changes on each
            // F10 and not on the Alpha1 frame between them.
            Assert.Contains("FPS display: on", game.Run("key F10"));
            Assert.Contains("FPS display: on", game.Run("key Alpha1"));
            Assert.Contains("FPS display: off", game.Run("key F10"));
        }

        [Fact]
        public void RunIdReadsBackItsSplitsLine()
        {
            var run = new RunID(GAMEINFO_MIS.URSA, CATEGORY_TAG.MAX_SIZE);
            // A splits line is the mission and category names joined by a tab; a line with only a
            // mission reads back as category ANY.
            Assert.Equal("URSA\tMAX_SIZE", run.ToSplitsLine());
            Assert.Equal(run, RunID.FromSplitsLine(run.ToSplitsLine()));
            Assert.Equal(new RunID(GAMEINFO_MIS.TAURUS, CATEGORY_TAG.ANY), RunID.FromSplitsLine("TAURUS"));
            Assert.Equal(run.GetHashCode(), RunID.FromStrings("URSA", "MAX_SIZE").GetHashCode());
            Assert.NotEqual(run, new RunID(GAMEINFO_MIS.URSA, CATEGORY_TAG.ANY));
        }

        [Fact]
        public void ModOptionNamesItsChoicesAndWrapsAtBothEnds()
        {
            Play.Start();
            // The language is set after Play.Start; the name is still expected in English while
            // the choices come back in Japanese.
            GlobalWork.Instance.language = LANGUAGE.JAPANESE;
            var option = new ModOption((OPTION_TAG)0, "PMOD_022", new Dictionary<int, string>
            {
                { 0, "PMOD_048" }, { 1, "PMOD_049" }, { 2, "PMOD_041" },
            });
            Assert.Equal("Mod Settings", option.OptionName());
            Assert.Equal(new[] { "イトコ", "塊", "指輪" }, option.ChoiceNames());
            // The choices are keyed 0 to 2, so going forward from 2 wraps to 0 and going back from
            // 0 wraps to 2.
            Assert.Equal(0, option.AdjacentValue(2, true));
            Assert.Equal(2, option.AdjacentValue(0, false));
            Assert.Equal(1, option.AdjacentValue(0, true));
        }
    }
}
