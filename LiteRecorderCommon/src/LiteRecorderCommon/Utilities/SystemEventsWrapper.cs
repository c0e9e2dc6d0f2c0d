using System;
using Microsoft.Win32;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Forwards the system's display-settings notification.
    /// </summary>
    public class SystemEventsWrapper : ISystemEvents
    {
        /// <summary>
        /// SystemEvents is static and holds its handlers, so a subscriber must unsubscribe to be
        /// collected.
        /// </summary>
        public event EventHandler DisplaySettingsChanged
        {
            add => SystemEvents.DisplaySettingsChanged += value;
            remove => SystemEvents.DisplaySettingsChanged -= value;
        }
    }
}
