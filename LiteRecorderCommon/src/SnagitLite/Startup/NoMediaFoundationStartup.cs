using LiteRecorderCommon;
using SnagitLite.Telemetry;

namespace SnagitLite.Startup
{
    /// <summary>
    /// Without the system's media components nothing can be recorded: the start is counted, the
    /// user is told, and the app ends.
    /// </summary>
    public class NoMediaFoundationStartup : IAppStartup
    {
        private readonly ISnagitLiteApp _app;
        private readonly IMessageBox _messageBox;
        private readonly ITelemetry _telemetry;
        private readonly IAppConfig _config;

        public NoMediaFoundationStartup(ISnagitLiteApp app, IMessageBox messageBox, ITelemetry telemetry, IAppConfig config)
        {
            _app = app;
            _messageBox = messageBox;
            _telemetry = telemetry;
            _config = config;
        }

        public void Run()
        {
            _telemetry.TrackEvent(TelemetryEvent.LaunchWithoutMediaFoundation);
            _app.InitializeComponent();
            _app.AppStartup += (sender, e) =>
            {
                _messageBox.ShowModal(null, _config.CannotLaunchTitle, _config.CannotLaunchMessage);
                _app.ShutdownApp();
            };
            _app.Run();
        }
    }
}
