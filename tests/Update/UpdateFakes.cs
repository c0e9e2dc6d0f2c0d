/*
 * Fixed dependencies for building AppUpdater in a test: a timer that never ticks, redirect URLs
 * that point only the update link at a local server, and a Windows 10 environment.
 */
using System;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.Utilities.Redirects;
using VideoPlayerControls;

namespace LiteRecorder.Tests.Update
{
    class FakeTimer : ITimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Handlers are dropped, so Tick never fires and only Start and Stop change any state.
        /// </summary>
        public event EventHandler Tick { add { } remove { } }
        public void Start() => IsEnabled = true;
        public void Stop() => IsEnabled = false;
    }

    class FakeRedirects : IRedirectUrls
    {
        /// <summary>
        /// Pointing at the root's go path makes the update URL one that RedirectServer redirects.
        /// </summary>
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
