/*
 * Extends read-only settings with a generic setter and a change event, and also declares the
 * VideoQuality levels.
 */
using System;

namespace SnagitLite.Settings
{
    public interface ISettings : IReadOnlySettings
    {
        void Set<T>(Setting setting, T value);
        event EventHandler<SettingChangedEventArgs> SettingChanged;
    }

    public enum VideoQuality
    {
        Low,
        Medium,
        High
    }
}
