using System;
using System.Collections.Generic;
using SnagitLite.Settings;

namespace LiteRecorder.Tests.Start
{
    /// <summary>
    /// Settings in memory: a setting never set reads as default(T).
    /// </summary>
    internal class FakeSettings : ISettings
    {
        private readonly Dictionary<Setting, object> _values = new Dictionary<Setting, object>();

        public event EventHandler<SettingChangedEventArgs> SettingChanged;

        public T Get<T>(Setting setting) => _values.TryGetValue(setting, out var value) ? (T)value : default(T);

        public void Set<T>(Setting setting, T value)
        {
            _values[setting] = value;
            SettingChanged?.Invoke(this, new SettingChangedEventArgs(setting));
        }
    }
}
