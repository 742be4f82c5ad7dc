using System.Text.RegularExpressions;

namespace PMod.Score
{
    public enum SCORE_TAG { TIME, SIZE, OBJECTS }

    /// <summary>
    /// A run's result, kept as one whole number: frames, cm or a count of objects.
    /// </summary>
    public abstract class AbstractScore
    {
        public int value;

        public static AbstractScore FromValue(SCORE_TAG tag, int value)
        {
            switch (tag)
            {
                case SCORE_TAG.TIME:
                    return new TimeScore { value = value };
                case SCORE_TAG.SIZE:
                    return new SizeScore { value = value };
                default:
                    return new ObjectsScore { value = value };
            }
        }

        /// <summary>
        /// The typed text as a score of the tag, or null when it is not one.
        /// </summary>
        public static AbstractScore ParseImport(SCORE_TAG tag, string text)
        {
            int? value = tag == SCORE_TAG.TIME ? TimeScore.Parse(text)
                : tag == SCORE_TAG.SIZE ? SizeScore.Parse(text)
                : ObjectsScore.Parse(text);
            return value.HasValue ? FromValue(tag, value.Value) : null;
        }
    }

    public class TimeScore : AbstractScore
    {
        static readonly Regex FORMAT = new Regex(@"^(\d+:)?\d+(\.\d+)?$");

        /// <summary>
        /// "m:ss.ff" or "ss.ff", in frames.
        /// </summary>
        public static int? Parse(string text)
        {
            return FORMAT.IsMatch(text) ? PModStrings.ConvertStringToFrames(text) : (int?)null;
        }

        public override string ToString()
        {
            return PModStrings.ConvertFramesToString(value);
        }
    }

    public class SizeScore : AbstractScore
    {
        static readonly Regex FORMAT = new Regex(@"^(?:(\d+)m)?(?:(\d+)cm)?$");

        /// <summary>
        /// "XmYcm", "Xm" or "Ycm" as CmToString writes them, in cm.
        /// </summary>
        public static int? Parse(string text)
        {
            Match match = FORMAT.Match(text);
            if (!match.Success || text.Length == 0)
            {
                return null;
            }
            int m = match.Groups[1].Success ? int.Parse(match.Groups[1].Value) : 0;
            int cm = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0;
            return (m * 100) + cm;
        }

        public override string ToString()
        {
            return PModStrings.CmToString(value);
        }
    }

    public class ObjectsScore : AbstractScore
    {
        static readonly Regex FORMAT = new Regex(@"^\d+$");

        public static int? Parse(string text)
        {
            return FORMAT.IsMatch(text) ? int.Parse(text) : (int?)null;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
