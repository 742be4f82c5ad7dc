/*
 * Holds the option enums and the record the save file keeps them in. XmlSaveFile stores each field
 * as its enum number, not its name, so reordering an enum's members changes what saved files mean.
 */
namespace PMod.Save
{
    public enum OPTION_TAG { }
    public enum TIMER_FORMAT_TAG { SECONDS, TENTHS, HUNDREDTHS }
    public enum COUSIN_TAG { MARCY, KURO }
    public enum KATAMARI_MODEL_TAG { NONE, DEFAULT, MARCY, KURO }
    public enum PRESENT_TAG { NONE }
    public enum SPLITS_COLL_TAG { }

    /// <summary>
    /// The mod's options as the save file keeps them.
    /// </summary>
    public class ModOptionsSaveData
    {
        public SPLITS_COLL_TAG splitsCollection;
        public COUSIN_TAG cousin;
        /// <summary>
        /// These defaults stay when the save file lacks the attribute, because loading starts from
        /// a new instance.
        /// </summary>
        public KATAMARI_MODEL_TAG katamariModel = KATAMARI_MODEL_TAG.NONE;
        public PRESENT_TAG presentA = PRESENT_TAG.NONE;
        public PRESENT_TAG presentB = PRESENT_TAG.NONE;
    }
}
