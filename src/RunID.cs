/*
 * Identifies a run by mission and category, with value equality so it can key dictionaries, and
 * converts to and from a tab-separated splits line.
 */
using System;
using PMod.Category;

namespace PMod
{
    public class RunID
    {
        public DefineEnum.GAMEINFO_MIS mission;
        public CATEGORY_TAG category;

        public RunID() {}
        public RunID(DefineEnum.GAMEINFO_MIS mission, CATEGORY_TAG category)
        {
            this.mission = mission;
            this.category = category;
        }

        public Score.SCORE_TAG GetScoreTag()
        {
            return CategoryHelper.GetCategoryScoreTag(this.category);
        }

        public override bool Equals (System.Object other) {
            bool otherIsNullOrOtherType = (other == null) || (this.GetType() != other.GetType());
            if (otherIsNullOrOtherType)
            {
                return false;
            }
            else 
            {
                RunID otherRunID = (RunID)other;
                return this.mission == otherRunID.mission && this.category == otherRunID.category;
            }
        }

        public override int GetHashCode()
        {
            // Equal RunIDs hash equally, as Equals requires; e.g. mission 3 and category 2 give
            // 302.
            return (100 * (int)this.mission) + ((int)this.category);
        }

        /// <summary>
        /// A line with only a mission defaults the category to ANY. With two or more tab-separated
        /// fields, the first two are used and the rest are ignored.
        /// </summary>
        public static RunID FromSplitsLine(string line)
        {
            string[] lineParts = line.Split('\t');
            return
                lineParts.Length == 1 ? 
                    RunID.FromStrings(lineParts[0], CATEGORY_TAG.ANY.ToString()) :
                    RunID.FromStrings(lineParts[0], lineParts[1]);
        }

        public static RunID FromStrings(string missionStr) {
            return RunID.FromStrings(missionStr, CATEGORY_TAG.ANY.ToString());
        }

        /// <summary>
        /// Enum.Parse throws when a name is not defined in the enum type. The mission name is
        /// looked up in GAMEINFO_MIS_ORIG, and its numeric value is then cast to GAMEINFO_MIS.
        /// </summary>
        public static RunID FromStrings(string missionStr, string categoryStr)
        {
            DefineEnum.GAMEINFO_MIS mission = 
                (DefineEnum.GAMEINFO_MIS)Enum.Parse(typeof(DefineEnum.GAMEINFO_MIS_ORIG), missionStr);
            CATEGORY_TAG category = 
                (CATEGORY_TAG)Enum.Parse(typeof(CATEGORY_TAG), categoryStr);
            return new RunID(mission, category);
        }

        /// <summary>
        /// Writes the mission and category enum names separated by a tab, the two-field form
        /// FromSplitsLine reads.
        /// </summary>
        public string ToSplitsLine()
        {
            return string.Format("{0}\t{1}", this.mission, this.category);
        }
    }
}
