using System;
using LiteRecorderCommon;
using LiteRecorderCommon.Recovery;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload.Knowmia;
using SnagitLite.Telemetry;

namespace SnagitLite.Startup
{
    /// <summary>
    /// The normal start of the first instance (Program.Main hands a second launch's arguments to
    /// the running instance before anything is built). It builds the capture window's controller,
    /// and with it the tray icon, before the application runs; once it runs, the hotkey is
    /// registered before the window looks for it.
    /// </summary>
    public class AppStartup : IAppStartup
    {
        private readonly ISnagitLiteApp _app;
        private readonly IStartupParams _startupParams;
        private readonly ITelemetry _telemetry;
        private readonly ICaptureActivator _captureActivator;
        private readonly ISignInManager _signInManager;
        private readonly KnowmiaUploader _knowmiaUploader;
        private readonly IFileRecovery _fileRecovery;
        private readonly IAppUpdater _appUpdater;
        private readonly INotifyIcon _notifyIcon;
        private readonly Func<IMainUI> _createMainUI;
        private IMainUI _mainUI;

        /// <summary>
        /// The app comes first, so that the application exists before the main UI is built.
        /// </summary>
        public AppStartup(ISnagitLiteApp app, IStartupParams startupParams,
            ITelemetry telemetry, ICaptureActivator captureActivator, ISignInManager signInManager, KnowmiaUploader knowmiaUploader,
            IFileRecovery fileRecovery, IAppUpdater appUpdater, INotifyIcon notifyIcon, Func<IMainUI> createMainUI)
        {
            _app = app;
            _startupParams = startupParams;
            _telemetry = telemetry;
            _captureActivator = captureActivator;
            _signInManager = signInManager;
            _knowmiaUploader = knowmiaUploader;
            _fileRecovery = fileRecovery;
            _appUpdater = appUpdater;
            _notifyIcon = notifyIcon;
            _createMainUI = createMainUI;
        }

        public void Run()
        {
            _app.InitializeComponent();
            _mainUI = _createMainUI();
            _app.AppStartup += OnAppStartup;
            _app.SessionEnding += (sender, e) => _app.ShutdownApp();
            _app.Run();
        }

        private async void OnAppStartup(object sender, AppStartupEventArgs e)
        {
            _app.AppStartup -= OnAppStartup;
            // The main UI is initialized right after the hotkey is registered, before anything
            // waits: it finds the hotkey, and no capture can end before its handlers are joined.
            _captureActivator.Init();
            _mainUI.Initialize();
            TrackLaunch();

            await _signInManager.TryRestoreSavedToken();
            if (_startupParams.LaunchedFromBrowser)
            {
                // A browser launch names a Knowmia location; the Screencast uploader takes no
                // parameters.
                await _knowmiaUploader.UpdateSettingsFromParameters(_startupParams);
            }

            // In the background only the tray icon shows, unless it is off.
            if (!_startupParams.StartupInBackground || !_notifyIcon.IsEnabled)
            {
                _mainUI.Show();
            }

            await _fileRecovery.TryRecoverFilesAsync();
            _appUpdater.StartUpdateTimer();
        }

        private void TrackLaunch()
        {
            switch (_startupParams.LaunchSource)
            {
                case LaunchSource.Desktop:
                    _telemetry.TrackEvent(TelemetryEvent.DesktopLaunch);
                    break;
                case LaunchSource.Screencast:
                    _telemetry.TrackEvent(TelemetryEvent.ScreencastLaunch);
                    break;
                case LaunchSource.Knowmia:
                    _telemetry.TrackEvent(TelemetryEvent.KnowmiaLaunch);
                    break;
            }
        }
    }
}
