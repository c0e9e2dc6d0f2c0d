using System;
using System.Collections.Generic;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.Utilities.Redirects;
using SnagitLite.Settings;
using VideoPlayerControls;

namespace LiteRecorder.Tests.Update
{
    class FakeSettings : ISettings
    {
        public readonly Dictionary<Setting, object> Values = new Dictionary<Setting, object> { { Setting.UpdateCheckInterval, 1440 } };
        public T Get<T>(Setting setting) => Values.TryGetValue(setting, out var value) ? (T)value : default(T);
        public void Set<T>(Setting setting, T value) => Values[setting] = value;
        public event EventHandler<SettingChangedEventArgs> SettingChanged { add { } remove { } }
    }

    class FakeTimer : ITimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; set; }
        public event EventHandler Tick { add { } remove { } }
        public void Start() => IsEnabled = true;
        public void Stop() => IsEnabled = false;
    }

    class FakeRedirects : IRedirectUrls
    {
        public FakeRedirects(string root) => UpdateUrl = root + "go";
        public string PrivacyPolicyUrl => null;
        public string ContactSupportUrl => null;
        public string UpdateUrl { get; }
        public string Win7UpdateUrl => null;
    }

    class Windows10 : IEnvironment
    {
        public OperatingSystem OSVersion { get; } = new OperatingSystem(PlatformID.Win32NT, new Version(10, 0, 19045));
    }
}
