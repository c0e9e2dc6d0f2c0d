using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Knowmia.Uploader;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Utilities;
using LiteRecorderInterfaces;
using Newtonsoft.Json.Linq;
using SnagitLite.Settings;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorder.Tests.SignIn
{
    class FakeSignIn : ISignInManager
    {
        public SignInStatus Status { get; set; } = SignInStatus.SignedIn;
        public event EventHandler ExternalInteractionCompleted { add { } remove { } }
        public Task<SignInResult> StartSignInAsync(bool forceReload, CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task<SignInStatus> TryRestoreSavedToken() => Task.FromResult(Status);
        public void SignOut() => Status = SignInStatus.SignedOut;
        public string UserName => "user";
        public string UserEmail => "user@host";
        public OAuthAuthenticationInfo GetAuthenticationInfo() => null;
        public string GetAccessToken() => "access-token";
    }

    /// <summary>Settings kept as JSON tokens, so a value read back is a new object, as in JsonSettings.</summary>
    class FakeSettings : ISettings
    {
        readonly Dictionary<Setting, JToken> _values = new Dictionary<Setting, JToken>
        {
            { Setting.UploadMode, UploadMode.Unpicked.ToString() },
            { Setting.UploadLocation, JToken.FromObject(new Location()) },
            { Setting.DestinationCheckInterval, 1440 },
        };
        public event EventHandler<SettingChangedEventArgs> SettingChanged { add { } remove { } }
        public T Get<T>(Setting setting) => _values[setting].ToObject<T>();
        public void Set<T>(Setting setting, T value) => _values[setting] = JToken.FromObject(typeof(T).IsEnum ? (object)value.ToString() : value);
    }

    class FakeClock : IDateTime
    {
        public DateTime Now { get; set; } = new DateTime(2024, 1, 1, 9, 0, 0);
    }

    class FakeEntitlements : IEntitlementSource
    {
        public List<Location> Granted = new List<Location>();
        public List<string> Tokens = new List<string>();
        public List<Location> EntitledLocations(string accessToken)
        {
            Tokens.Add(accessToken);
            return Granted;
        }
    }

    class NullLog : ILogger
    {
        public void Log(string message) { }
        public void Log(LogCategory category, string message) { }
    }
}
