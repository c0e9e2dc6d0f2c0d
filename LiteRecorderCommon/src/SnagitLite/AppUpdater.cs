/*
 * Checks for and applies application updates in the background through an update manager built by
 * the injected factory. A timer, whose interval is UpdateCheckInterval minutes, calls
 * UpdateAppAsync. That method resolves the update URL, runs the manager's update and records
 * whether a different version was installed. While a check runs it holds the app's
 * PostponeShutdown flag, so a shutdown request waits for it. DisplayUpdateNotifications later
 * offers a restart once the process has been up for at least one interval. Failures are written to
 * a temp log file instead of being thrown.
 */
using Squirrel;
using SnagitLite.Installer;
using SnagitLite.Settings;
using SnagitLite.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using LiteRecorderCommon;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.Utilities.Redirects;
using VideoPlayerControls;
using static LiteRecorderRes.Resources;
using Action = System.Action;

namespace SnagitLite
{
    public class AppUpdater<T> : IAppUpdater where T : IUpdateManager, IDisposable
    {
        private readonly ISettings _settings;
        private readonly IRedirectResolver _redirectResolver;
        private readonly IRedirectUrls _redirects;
        private readonly IProcess _process;
        private readonly IMessageBox _messageBox;
        private readonly ISnagitLiteApp _app;
        private readonly CreateUpdateManager<T> _createUpdateManager;
        /// <summary>
        /// Sticky: UpdateAppAsync only ORs into it, so once true it stays true for the life of this
        /// object.
        /// </summary>
        private bool _updateAvailable;
        private readonly ITimer _backgroundUpdateTimer;
        private readonly ISquirrelApp _squirrelApp;
        private readonly IOSChecker _osChecker;

        public AppUpdater(ISettings settings, IRedirectResolver redirectResolver,
            IRedirectUrls redirects, IProcess process, IMessageBox messageBox, 
            ISnagitLiteApp app, ITimer timer, ISquirrelApp squirrelApp, 
            IOSChecker osChecker, CreateUpdateManager<T> createUpdateManager)
        {
            _settings = settings;
            _redirectResolver = redirectResolver;
            _redirects = redirects;
            _process = process;
            _messageBox = messageBox;
            _app = app;
            _squirrelApp = squirrelApp;
            _osChecker = osChecker;
            _createUpdateManager = createUpdateManager;

            _backgroundUpdateTimer = timer;
            // The setting is read once here; changing it later does not retime the timer, though
            // DisplayUpdateNotifications reads it again.
            _backgroundUpdateTimer.Interval = TimeSpan.FromMinutes(_settings.Get<int>(Setting.UpdateCheckInterval));
            _backgroundUpdateTimer.Tick += BackgroundUpdateTimerTick;
        }

        private async Task<string> GetUpdateUrl()
        {
            var updateUrl = _settings.Get<string>(Setting.UpdateUrl);
            if (string.IsNullOrEmpty(updateUrl))
            {
                // A missing or empty UpdateUrl setting falls back to a default that depends on
                // whether the OS is supported.
                updateUrl = _osChecker.IsSupportedOS() ? _redirects.UpdateUrl : _redirects.Win7UpdateUrl;
            }
           return await _redirectResolver.GetRedirectTargetAsync(updateUrl);
        }

        public async Task UpdateAppAsync()
        {
            // The flag being set means another check, or some other holder of the flag, is in
            // progress; returning keeps this call's finally from clearing the flag while that
            // holder still needs it.
            if (_app.PostponeShutdown)
            {
                return;
            }
            try
            {
                _app.PostponeShutdown = true;
                var url = await GetUpdateUrl();
                using (T mgr = _createUpdateManager(url))
                {
                    ReleaseEntry releaseEntry = await mgr.UpdateApp();
                    // Example: installed 1.2 with a release entry of 1.3 sets the flag; a null
                    // entry or a matching version leaves the earlier value unchanged.
                    _updateAvailable = _updateAvailable || (releaseEntry != null && mgr.CurrentlyInstalledVersion() != releaseEntry.Version);
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so the async void timer handler never
                // throws.
                LogException(ex);
            }
            finally
            {
               // Cleared once this check ends, so that a pending shutdown can go ahead.
               _app.PostponeShutdown = false;
            }
        }

        public void StartUpdateTimer()
        {
            _backgroundUpdateTimer.Start();
        }

        public void DisplayUpdateNotifications()
        {
            var updateCheckInterval = _settings.Get<int>(Setting.UpdateCheckInterval);
            // Example: with a 60-minute interval and 45 minutes of uptime, no prompt is shown even
            // though an update is ready.
            if (!_updateAvailable || _process.Uptime.TotalMinutes < updateCheckInterval)
            {
                return;
            }

            var result = _messageBox.ShowModal(
                null,
                UpdateAvailableTitle,
                UpdateAvailableMessage,
                MessageBoxButton.OKCancel,
                new Dictionary<MessageBoxResult, string>
                {
                    {MessageBoxResult.OK, UpdateNow},
                    {MessageBoxResult.Cancel, Cancel}
                }
            );
            if (result == MessageBoxResult.OK)
            {
                RestartApp();
            }
        }

        /// <summary>
        /// async void is required by the event signature; UpdateAppAsync catches its own
        /// exceptions.
        /// </summary>
        private async void BackgroundUpdateTimerTick(object s, EventArgs e)
        {
            await UpdateAppAsync();
        }

        private void RestartApp()
        {
            // ping -n 3 waits about two seconds before starting the executable, which gives this
            // process time to exit first.
            var psi = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = $"/C ping 127.0.0.1 -n 3 && \"{_squirrelApp.ExePath}\"",
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };

            _process.Start(psi);
            // Goes through ShutdownApp, so AppClosing handlers and PostponeShutdown still apply.
            _app.ShutdownApp();
        }
        
        private void LogException(Exception ex)
        {
            string appName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly()?.Location);
            // Each failure goes to a new file named with a fresh GUID, and only the exception
            // message is written.
            string file = Path.Combine(Path.GetTempPath(), $"{appName}-Updater-{Guid.NewGuid()}.log");
            new FileWrapper().AppendAllText(file, ex.Message);
        }
    }
}
