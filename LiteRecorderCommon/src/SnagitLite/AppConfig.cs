using System;
using System.Windows.Media.Imaging;

namespace SnagitLite
{
    /// <summary>
    /// The configuration of this build. Recordings are limited to MaxVideoDuration.
    /// </summary>
    public class AppConfig : IAppConfig
    {
        private readonly IBuildDependencies _buildDependencies;
        /// <summary>
        /// Cached after the first read of AppIcon.
        /// </summary>
        private BitmapSource _appIcon;

        public AppConfig(IBuildDependencies buildDependencies)
        {
            _buildDependencies = buildDependencies;
        }

        /// <summary>
        /// These feature switches are fixed on for this build.
        /// </summary>
        public bool EnableCountdownDefault => true;
        public bool EnableSelectionMagnifier => true;
        public bool EnableSelectionHelp => true;

        /// <summary>
        /// The tray icon's image; it is read once a WPF application exists.
        /// </summary>
        public BitmapSource AppIcon => _appIcon ?? (_appIcon = BitmapFrame.Create(new Uri("pack://application:,,,/RelayRecorder;component/ObsaDexCapture.ico")));

        public string InstallSuccessfulMessage => "ObsaDex Recorder is installed. Start it from the desktop or the Start menu.";
        public string CannotLaunchTitle => "ObsaDex Recorder cannot start";
        public string CannotLaunchMessage => "ObsaDex Recorder needs Windows 10 or later with its media components (the Media Feature Pack).";
        public string NoParamsLaunchTitle => "ObsaDex Recorder";
        public string NoParamsLaunchMessage => "Start ObsaDex Recorder from its shortcut or from a recorder link in the browser.";
        public string HudWindowTitle => "ObsaDex Recorder";

        public bool IsDurationLimited => true;
        /// <summary>
        /// Applies only because IsDurationLimited is true; 15 minutes is 900 seconds.
        /// </summary>
        public TimeSpan MaxVideoDuration => TimeSpan.FromMinutes(15);

        public bool IsSignOutVisible => true;
        public bool AllowRunInBackground => true;
        public bool AllowRunOnStartup => true;
        /// <summary>
        /// The only build-dependent value; every other setting here is fixed.
        /// </summary>
        public bool ShowDebugMenu => _buildDependencies.ShowDebugMenu;
    }
}
