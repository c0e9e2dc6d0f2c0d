using System;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Wraps the system display-change notification behind an interface, so code that reacts to
    /// resolution or monitor changes can be tested without real hardware events.
    /// </summary>
    public interface ISystemEvents
    {
        event EventHandler DisplaySettingsChanged;
    }
}
