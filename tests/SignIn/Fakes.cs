/*
 * Fakes for the sign-in gate tests: settings held as JSON tokens with three preset values, a clock
 * whose time a test sets, and a logger that drops every message.
 */
using System;
using System.Collections.Generic;
using Knowmia.Uploader;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Utilities;
using LiteRecorderInterfaces;
using Newtonsoft.Json.Linq;
using SnagitLite.Settings;

namespace LiteRecorder.Tests.SignIn
{
    /// <summary>Settings kept as JSON tokens, so a value read back is a new object, as in JsonSettings.</summary>
    class FakeSettings : ISettings
    {
        /// <summary>
        /// Get on a setting that is neither preset nor set throws KeyNotFoundException. This
        /// differs from MemorySettings, which gives default(T).
        /// </summary>
        readonly Dictionary<Setting, JToken> _values = new Dictionary<Setting, JToken>
        {
            { Setting.UploadMode, UploadMode.Unpicked.ToString() },
            { Setting.UploadLocation, JToken.FromObject(new Location()) },
            { Setting.DestinationCheckInterval, 1440 },
        };
        /// <summary>
        /// Handlers are not kept, so SettingChanged never reaches anyone.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs> SettingChanged { add { } remove { } }
        public T Get<T>(Setting setting) => _values[setting].ToObject<T>();
        /// <summary>
        /// Enums are stored by name, matching the preset UploadMode entry, so ToObject reads them
        /// back.
        /// </summary>
        public void Set<T>(Setting setting, T value) => _values[setting] = JToken.FromObject(typeof(T).IsEnum ? (object)value.ToString() : value);
    }

    class FakeClock : IDateTime
    {
        /// <summary>
        /// A fixed start, so tests move the time by exact minutes.
        /// </summary>
        public DateTime Now { get; set; } = new DateTime(2024, 1, 1, 9, 0, 0);
    }

    class NullLog : ILogger
    {
        public void Log(string message) { }
        public void Log(LogCategory category, string message) { }
    }
}
