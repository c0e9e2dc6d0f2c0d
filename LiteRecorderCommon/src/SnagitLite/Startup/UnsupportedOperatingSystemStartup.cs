using LiteRecorderCommon;

namespace SnagitLite.Startup
{
    /// <summary>
    /// Tells the user that this Windows is not supported, then ends.
    /// </summary>
    public class UnsupportedOperatingSystemStartup : IAppStartup
    {
        private readonly ISnagitLiteApp _app;
        private readonly IMessageBox _messageBox;
        private readonly IAppConfig _config;

        public UnsupportedOperatingSystemStartup(ISnagitLiteApp app, IMessageBox messageBox, IAppConfig config)
        {
            _app = app;
            _messageBox = messageBox;
            _config = config;
        }

        public void Run()
        {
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
