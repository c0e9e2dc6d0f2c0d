using System;
using System.Linq;
using LiteRecorderCommon.Settings;
using Microsoft.Win32;
using SnagitLite.Installer;
using SnagitLite.Settings;
using Xunit;

namespace LiteRecorder.Tests.Prefs
{
    /// <summary>
    /// The Run entry that StartupSettingsCommitter keeps, checked in Mono's file-backed registry
    /// (HKCU lives under ~/.mono/registry). Every Windows profile has the Run key; here the test
    /// makes it. Tests that touch the Run entry share this collection, so none runs beside another.
    /// </summary>
    [Collection("Run entry")]
    public class RunOnStartupTests : IDisposable
    {
        const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        const string ExePath = @"C:\Users\me\AppData\Local\RelayRecorder\app-1.0.0\RelayRecorder.exe";

        readonly MemorySettings _settings = new MemorySettings();
        readonly IStartupSettingsCommitter _committer;

        public RunOnStartupTests()
        {
            Registry.CurrentUser.CreateSubKey(RunKey).Close();
            _committer = new StartupSettingsCommitter(_settings, new InstalledApp());
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey, true))
            {
                foreach (string name in key.GetValueNames().Where(n => ((string)key.GetValue(n)).Contains(ExePath)))
                {
                    key.DeleteValue(name);
                }
            }
        }

        /// <summary>The value under Run that starts this exe (its name is the code's).</summary>
        static string RunEntry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                return key.GetValueNames().Select(n => key.GetValue(n) as string).SingleOrDefault(v => v.Contains(ExePath));
            }
        }

        [Fact]
        public void RunEntryStartsTheExeInTheBackgroundOnlyWhileThatIsOn()
        {
            _settings.Set(Setting.EnableRunOnStartup, true);
            _settings.Set<bool?>(Setting.EnableRunInBackground, true);
            _committer.CommitRunOnStartupSettings();
            Assert.Equal("\"" + ExePath + "\" /background", RunEntry());

            // The tray prompt's No (or the dialog's unticked box) drops the flag on the next commit.
            _settings.Set<bool?>(Setting.EnableRunInBackground, false);
            _committer.CommitRunOnStartupSettings();
            Assert.Equal("\"" + ExePath + "\"", RunEntry());
        }

        [Fact]
        public void RunEntryIsRemovedWhenRunOnStartupIsOff()
        {
            _settings.Set(Setting.EnableRunOnStartup, true);
            _committer.CommitRunOnStartupSettings();
            Assert.NotNull(RunEntry());

            _settings.Set(Setting.EnableRunOnStartup, false);
            _committer.CommitRunOnStartupSettings();
            Assert.Null(RunEntry());
        }

        class InstalledApp : ISquirrelApp
        {
            public string RootAppDirectory => @"C:\Users\me\AppData\Local\RelayRecorder";
            public string ExePath => RunOnStartupTests.ExePath;
            public void HandleEvents(Action<Version> onInitialInstall = null, Action<Version> onAppUpdate = null,
                Action<Version> onAppUninstall = null, Action onFirstRun = null) { }
        }
    }
}
