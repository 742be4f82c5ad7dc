/*
 * Checks the overworld panels through the screen text Play returns: hovering a mission shows its
 * panel, leaving, picking or a planet change hides it, and returning shows it again. Y cycles the
 * hovered mission's category, which each mission keeps for itself, and shows or hides the mission
 * picture. Other tests cover category-change events, the fallback to the game's play mission, and
 * a scrollable table that stops at its ends.
 */
using System.Collections.Generic;
using DefineEnum;
using PMod.Category;
using PMod.Overworld;
using PMod.UI;
using UnityEngine;
using Xunit;

namespace PMod.Tests
{
    public class OverworldTests
    {
        [Fact]
        public void StartedOverworldPromptsImportPbThroughTheGameText()
        {
            var game = Play.Start();
            Assert.Contains("Import PB", game.Run("hover MAS1"));
            // The prompt comes from the game's text table: once the mod has started, PMOD_043 in
            // English reads "Import PB".
            Assert.Equal("Import PB", GlobalWork.Instance.localKingText.GetLocaliseText("PMOD_043", (int)LANGUAGE.ENGLISH));
        }

        [Fact]
        public void HoverShowsPanelsThatLeavingPickingAndPlanetChangeHide()
        {
            var game = Play.Start();
            string shown = game.Run("hover URSA");
            Assert.Contains("Ursa Major: Any%", shown);
            Assert.Contains("PB | --", shown);
            Assert.Contains("Time played | 0:00", shown);
            Assert.Contains("No splits saved yet.", shown);
            Assert.Contains("Star 1", shown);
            Assert.DoesNotContain("Ursa Major: Any%", game.Run("leave"));
            Assert.DoesNotContain("Ursa Major: Any%", game.Run("hover URSA", "planet MOON"));
            // After a pick, "return" brings the overworld back with the panel of the mission
            // hovered before.
            Assert.DoesNotContain("Ursa Major: Any%", game.Run("hover URSA", "pick"));
            string back = game.Run("return");
            Assert.Contains("Ursa Major: Any%", back);
            Assert.Contains("\n  Ursa Major\n", back);
        }

        [Fact]
        public void CategoryButtonCyclesTheHoveredMissionAndItsPicture()
        {
            var game = Play.Start();
            // Y on MAS1 changes only MAS1's category, so URSA still shows Any% and no picture.
            var dialog = game.Run("hover MAS1", "press Y", "hover URSA");
            Assert.Contains("Ursa Major: Any%", dialog);
            Assert.Contains("mission picture: hidden", dialog);
            Assert.Contains("Ursa Major: Any% (No Boost)", game.Run("press Y"));
            string maxSize = game.Run("press Y");
            Assert.Contains("Ursa Major: Max Size", maxSize);
            Assert.Contains("mission picture: shown", maxSize);
            Assert.Contains("Ursa Major: Max Objects", game.Run("press Y"));
            Assert.Contains("Ursa Major: Min Object Types", game.Run("press Y"));
            // The sixth press wraps from Min Object Types back to Any%, and the picture is hidden
            // again.
            Assert.Contains("mission picture: hidden", game.Run("press Y"));
            // Two more presses put URSA back on Max Size; MAS1 still has the No Boost set earlier.
            Assert.Contains("Star 1: Any% (No Boost)", game.Run("press Y", "press Y", "hover MAS1"));
            Assert.Contains("mission picture: shown", game.Run("press Y"));
            // URSA kept Max Size while MAS1 was cycled.
            Assert.Contains("Ursa Major: Max Size", game.Run("hover URSA"));
        }

        [Fact]
        public void ListPanelStaysHiddenWhileTheStickScrolls()
        {
            var game = Play.Start();
            string before = game.Run("hover MAS1");
            // Scrolling with the stick leaves the screen text unchanged.
            Assert.Equal(before, game.Run("stick up", "stick down"));
        }

        [Fact]
        public void AdvanceActiveCategoryWrapsAndEmitsOneChange()
        {
            Play.Start().Run("hover TAURUS");
            var changes = new List<RunID>();
            EventBus.Instance.On(RUN_ID_EVENT.OVERWORLD_CATEGORY_CHANGE, "test", 0, changes.Add);
            for (int i = 0; i < 5; i++)
            {
                PModOverworld.Instance.AdvanceActiveCategory();
            }
            Assert.Equal(CATEGORY_TAG.ANY, PModOverworld.Instance.ActiveCategoryTag());
            Assert.Equal(5, changes.Count);
            // Five advances from ANY wrap back to ANY with one event each; the fourth,
            // MIN_OBJECT_TYPES, is TAURUS's last category before the wrap.
            Assert.Equal(new RunID(GAMEINFO_MIS.TAURUS, CATEGORY_TAG.MIN_OBJECT_TYPES), changes[3]);
            Assert.Equal(CATEGORY_GROUP_TAG.BEST_CATS, CategoryHelper.GetCategoryInstance(changes[3].category).groupTag);
        }

        [Fact]
        public void ActiveMissionFallsBackToTheGamesPlayMission()
        {
            Play.Start();
            GlobalWork.Instance.playMission = GAMEINFO_MIS.CANCER;
            // With nothing hovered, the active mission is GlobalWork.playMission.
            Assert.Equal(GAMEINFO_MIS.CANCER, PModOverworld.Instance.ActiveMission());
            Assert.Null(PModOverworld.Instance.HoveredMission());
        }

        [Fact]
        public void ScrollableTextTableStopsAtBothEnds()
        {
            var game = Play.Start();
            var template = UIHelper.Instance.CreateOverworldText();
            // Two rows show three entries: Scroll(-1) at the top stays on a and b, and the second
            // Scroll(1) cannot go past b and c.
            var table = new ScrollableTextTable(new Vector3(0f, 0f, 0f), template, 2, 1, 10f, 0f, true);
            table.SetEntryValues(new[] { "a", "b", "c" });
            table.Scroll(-1);
            Assert.Contains("\n  a\n  b\n", game.Screen());
            table.Scroll(1);
            table.Scroll(1);
            Assert.Contains("\n  b\n  c\n", game.Screen());
        }
    }
}
