using System;
using System.Collections.Generic;
using SnagitLite.Settings;

namespace LiteRecorder.Tests
{
    /// <summary>
    /// Settings in memory: a setting never set reads as default(T). JsonSettings cannot load under
    /// Mono (its load-error path names the WPF message box).
    /// </summary>
    class MemorySettings : ISettings
    {
        public readonly Dictionary<Setting, object> Values = new Dictionary<Setting, object>();

        public event EventHandler<SettingChangedEventArgs> SettingChanged;

        public T Get<T>(Setting setting) => Values.TryGetValue(setting, out var value) ? (T)value : default(T);

        public void Set<T>(Setting setting, T value)
        {
            Values[setting] = value;
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(setting));
        }
    }
}
