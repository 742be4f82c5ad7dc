/*
 * Names the events the mod raises, grouped by the kind of data each one carries. These cover the
 * overworld's start, a planet change, entering or leaving an earch object, the run-id events for
 * hover, confirm, category change and the PB import steps, and the text typed during an import.
 */
namespace PMod
{
    public enum VOID_EVENT { }
    public enum STARTS_MOVER_EVENT { OVERWORLD_START }
    public enum STAR_KIND_EVENT { OVERWORLD_PLANET_CHANGE }
    public enum EARCH_OBJECT_EVENT { OVERWORLD_EARCH_OBJ_ENTER, OVERWORLD_EARCH_OBJ_EXIT }
    public enum RUN_ID_EVENT
    {
        OVERWORLD_MISSION_HOVER,
        OVERWORLD_MISSION_CONFIRM,
        OVERWORLD_CATEGORY_CHANGE,
        OVERWORLD_PB_IMPORT_START,
        OVERWORLD_PB_IMPORT_CONFIRM,
        OVERWORLD_PB_IMPORT_CANCEL,
    }
    public enum PROP_EVENT { }
    public enum GAME_INPUT_EVENT { }
    public enum MOD_OPTIONS_EVENT { }
    public enum PAUSE_MENU_EVENT { }
    public enum STRING_EVENT { OVERWORLD_PB_IMPORT_VALUE_CHANGE }

    /// <summary>
    /// A typed value and whether it reads as what is expected.
    /// </summary>
    public class StringEventData
    {
        public string value;
        /// <summary>
        /// ILStatsManager uses this to colour the typed PB green or red.
        /// </summary>
        public bool valid;
    }
}
