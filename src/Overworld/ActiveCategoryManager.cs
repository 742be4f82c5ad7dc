using System;
using System.Collections.Generic;
using DefineEnum;
using PMod.Category;

namespace PMod.Overworld
{
    /// <summary>
    /// The mission the overworld is about and the category chosen for each mission, which stays
    /// while the game runs.
    /// </summary>
    internal class ActiveCategoryManager
    {
        private GlobalWork gWork = GlobalWork.Instance;
        private EventBus eventBus = EventBus.Instance;

        private GAMEINFO_MIS? hoveredMission = null;
        private GAMEINFO_MIS? confirmedMission = null;
        private Dictionary<GAMEINFO_MIS, CATEGORY_TAG> categories = new Dictionary<GAMEINFO_MIS, CATEGORY_TAG>();

        public void OnMissionHover(GAMEINFO_MIS mission)
        {
            hoveredMission = mission;
        }

        public void OnMissionConfirm(GAMEINFO_MIS mission)
        {
            confirmedMission = mission;
        }

        public void OnEarchObjectExit()
        {
            hoveredMission = null;
        }

        public GAMEINFO_MIS? HoveredMission()
        {
            return hoveredMission;
        }

        /// <summary>
        /// The hovered mission, else the one confirmed last, else the game's own last mission.
        /// </summary>
        public GAMEINFO_MIS SafeActiveMission()
        {
            return hoveredMission ?? confirmedMission ?? gWork.playMission;
        }

        /// <summary>
        /// ANY until the mission's category is changed.
        /// </summary>
        public CATEGORY_TAG ActiveCategoryTag()
        {
            CATEGORY_TAG category;
            return categories.TryGetValue(SafeActiveMission(), out category) ? category : CATEGORY_TAG.ANY;
        }

        public CATEGORY_GROUP_TAG ActiveCategoryGroupTag()
        {
            return CategoryHelper.GetCategoryInstance(ActiveCategoryTag()).groupTag;
        }

        public RunID ActiveRunID()
        {
            return new RunID(SafeActiveMission(), ActiveCategoryTag());
        }

        /// <summary>
        /// The active mission goes to the next category, the last one to the first.
        /// </summary>
        public void AdvanceActiveCategory()
        {
            int count = Enum.GetValues(typeof(CATEGORY_TAG)).Length;
            categories[SafeActiveMission()] = (CATEGORY_TAG)(((int)ActiveCategoryTag() + 1) % count);
            eventBus.Emit(RUN_ID_EVENT.OVERWORLD_CATEGORY_CHANGE, ActiveRunID());
        }
    }
}
