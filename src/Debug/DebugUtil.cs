using System;

namespace PMod.Debug
{
    public static class DebugUtil
    {
        public static void DebugLog(string text)
        {
            UnityEngine.Debug.Log(text);
        }

        /// <summary>
        /// Runs the action; an exception is logged instead of thrown.
        /// </summary>
        public static void ExceptionLog(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                DebugLog(e.ToString());
            }
        }
    }

    /// <summary>
    /// Holds no hotkey yet.
    /// </summary>
    public class DebugGlobalHotkeys : SingletonMonoBehaviour<DebugGlobalHotkeys>
    {
    }
}
