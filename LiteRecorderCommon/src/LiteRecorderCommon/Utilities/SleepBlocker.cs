namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Keeps the system and the display awake while a recording runs. The state belongs to the
    /// calling thread, so AllowSleep is called on the thread that called PreventSleep.
    /// </summary>
    public class SleepBlocker : ISleepBlocker
    {
        public void PreventSleep()
        {
            NativeMethods.SetThreadExecutionState(NativeMethods.ES_CONTINUOUS | NativeMethods.ES_SYSTEM_REQUIRED | NativeMethods.ES_DISPLAY_REQUIRED);
        }

        public void AllowSleep()
        {
            NativeMethods.SetThreadExecutionState(NativeMethods.ES_CONTINUOUS);
        }
    }
}
