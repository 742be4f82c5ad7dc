/*
 * Describes one mod setting as a title string id plus a map from setting values to string ids,
 * resolving both through PModStrings.GetLocalString in the current language. The values keep the
 * order the dictionary listed its keys in at construction, and AdjacentValue steps through that
 * order with wraparound.
 */
using System.Collections.Generic;
using System.Linq;

namespace PMod.UI
{
    public class ModOption
    {
        public Save.OPTION_TAG tag;
        
        public string titleId;
        public Dictionary<int, string> stringMap;

        private List<int> valueOrder;

        public ModOption(Save.OPTION_TAG tag, string titleId, Dictionary<int, string> stringMap)
        {
            this.tag = tag;
            this.titleId = titleId;
            this.stringMap = stringMap;

            this.valueOrder = stringMap.Keys.ToList();
        }

        private string ToLocal(string id)
        {
            return PModStrings.GetLocalString(id);
        }

        public string OptionName()
        {
            return ToLocal(titleId);
        }
        
        public List<string> ChoiceNames()
        {
            return valueOrder.Select(v => stringMap[v]).Select(ToLocal).ToList();
        }

        /// <summary>
        /// choiceValue is a stringMap key, that is a value, not a position.
        /// </summary>
        public string GetChoice(int choiceValue)
        {
            return ToLocal(stringMap[choiceValue]);
        }

        /// <summary>
        /// With values 0, 1, 2: increasing from 2 wraps to 0 and decreasing from 0 wraps to 2; a
        /// value not in the list gets index -1, so increasing returns the first value.
        /// </summary>
        public int AdjacentValue(int currentValue, bool increaseValue)
        {
            int currentIdx = valueOrder.IndexOf(currentValue);
            int toIdx = currentIdx + (increaseValue ? 1 : -1);
            
            if (toIdx == -1)
                return valueOrder.Last();
            else if (toIdx == valueOrder.Count)
                return valueOrder.First();
            else
                return valueOrder[toIdx];
        }
    }
}
