/*
 * Hex colour strings for rich-text markup. A typed PB is shown in GREEN or RED.
 */
namespace PMod.UI
{
    /// <summary>
    /// Rich-text colour values.
    /// </summary>
    public static class Colors
    {
        public const string GREEN = "#00c000";
        public const string LIGHT_GREEN = "#80ff80";
        public const string RED = "#e00000";
        public const string LIGHT_RED = "#ff8080";
        public const string GREY = "#a0a0a0";
    }
}
