using System.Collections.Generic;
using DefineEnum;
using PMod.Overworld.UI;
using PMod.Score;
using UnityEngine;

namespace PMod.Category
{
    /// <summary>
    /// In the order the category button cycles through them.
    /// </summary>
    public enum CATEGORY_TAG { ANY, NO_BOOST, MAX_SIZE, MAX_OBJECTS, MIN_OBJECT_TYPES }

    /// <summary>
    /// The string table's two sections of categories.
    /// </summary>
    public enum CATEGORY_GROUP_TAG { CATEGORIES, BEST_CATS }

    public abstract class AbstractCategory
    {
        public CATEGORY_GROUP_TAG groupTag;
        public SCORE_TAG scoreTag;
        private string nameId;

        protected AbstractCategory(CATEGORY_GROUP_TAG groupTag, string nameId, SCORE_TAG scoreTag)
        {
            this.groupTag = groupTag;
            this.nameId = nameId;
            this.scoreTag = scoreTag;
        }

        public string GetName(RunID runId)
        {
            return PModStrings.GetLocalString(nameId);
        }

        /// <summary>
        /// The mission picture to show instead of the game's; null keeps the game's.
        /// </summary>
        public virtual Texture GetRImageMonoTexture(GAMEINFO_MIS mission)
        {
            return null;
        }

        /// <summary>
        /// No category defines a list yet.
        /// </summary>
        public ScrollableListData GetEarthScrollableListData(GAMEINFO_MIS mission)
        {
            return null;
        }
    }

    /// <summary>
    /// A category of the "CATEGORIES" section: the game's own goal, timed.
    /// </summary>
    public class TimedCategory : AbstractCategory
    {
        public TimedCategory(string nameId) : base(CATEGORY_GROUP_TAG.CATEGORIES, nameId, SCORE_TAG.TIME)
        {
        }
    }

    /// <summary>
    /// A category of the "BEST CATS" section. Its Ursa and Taurus pictures are blank
    /// placeholders, as their art is missing.
    /// </summary>
    public class BestCategory : AbstractCategory
    {
        private Texture monoTexture = new Texture();

        public BestCategory(string nameId, SCORE_TAG scoreTag) : base(CATEGORY_GROUP_TAG.BEST_CATS, nameId, scoreTag)
        {
        }

        public override Texture GetRImageMonoTexture(GAMEINFO_MIS mission)
        {
            return mission == GAMEINFO_MIS.URSA || mission == GAMEINFO_MIS.TAURUS ? monoTexture : null;
        }
    }

    public static class CategoryHelper
    {
        private static Dictionary<CATEGORY_TAG, AbstractCategory> categories = new Dictionary<CATEGORY_TAG, AbstractCategory>
        {
            { CATEGORY_TAG.ANY, new TimedCategory("PMOD_009") },
            { CATEGORY_TAG.NO_BOOST, new TimedCategory("PMOD_010") },
            { CATEGORY_TAG.MAX_SIZE, new BestCategory("PMOD_015", SCORE_TAG.SIZE) },
            { CATEGORY_TAG.MAX_OBJECTS, new BestCategory("PMOD_016", SCORE_TAG.OBJECTS) },
            { CATEGORY_TAG.MIN_OBJECT_TYPES, new BestCategory("PMOD_017", SCORE_TAG.OBJECTS) },
        };

        /// <summary>
        /// The category's one instance; null for a tag with none.
        /// </summary>
        public static AbstractCategory GetCategoryInstance(CATEGORY_TAG tag)
        {
            AbstractCategory category;
            return categories.TryGetValue(tag, out category) ? category : null;
        }

        public static SCORE_TAG GetCategoryScoreTag(CATEGORY_TAG tag)
        {
            return GetCategoryInstance(tag).scoreTag;
        }
    }
}
