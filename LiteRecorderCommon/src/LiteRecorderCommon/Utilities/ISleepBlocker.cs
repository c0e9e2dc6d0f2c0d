namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Paired calls: each PreventSleep is expected to be matched by an AllowSleep once capture work
    /// ends.
    /// </summary>
    public interface ISleepBlocker
    {
        void PreventSleep();
        void AllowSleep();
    }
}
