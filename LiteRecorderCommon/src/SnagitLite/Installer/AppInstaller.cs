using LiteRecorderCommon;
using LiteRecorderCommon.Settings;
using LiteRecorderRes;

namespace SnagitLite.Installer
{
    /// <summary>
    /// Acts on the installer's hooks. Install and update point the shortcuts, the tsc-recorder
    /// protocol and the run-on-startup entry at the exe of the new version; uninstall removes
    /// them and the crash reports.
    /// </summary>
    public class AppInstaller : IAppInstaller
    {
        private readonly ISquirrelApp _squirrelApp;
        private readonly IWindowsShell _shell;
        private readonly IUriProtocolSetup _uriProtocol;
        private readonly IStartupSettingsCommitter _startupSettings;
        private readonly IMessageBox _messageBox;
        private readonly IAppConfig _config;

        public AppInstaller(ISquirrelApp squirrelApp, IWindowsShell shell, IUriProtocolSetup uriProtocol,
            IStartupSettingsCommitter startupSettings, IMessageBox messageBox, IAppConfig config)
        {
            _squirrelApp = squirrelApp;
            _shell = shell;
            _uriProtocol = uriProtocol;
            _startupSettings = startupSettings;
            _messageBox = messageBox;
            _config = config;
        }

        public void HandleInstallerEvents()
        {
            _squirrelApp.HandleEvents(
                onInitialInstall: version =>
                {
                    PointAtThisVersion();
                    _messageBox.ShowModal(null, Resources.ProductName, _config.InstallSuccessfulMessage);
                },
                onAppUpdate: version => PointAtThisVersion(),
                onAppUninstall: version =>
                {
                    _shell.DeleteDesktopShortcut();
                    _shell.DeleteStartMenuShortcut();
                    _uriProtocol.Unhook();
                    _shell.DeleteCrashReports();
                });
        }

        private void PointAtThisVersion()
        {
            _shell.CreateDesktopShortcut();
            _shell.CreateStartMenuShortcut();
            _uriProtocol.HookUp();
            _startupSettings.CommitRunOnStartupSettings();
        }
    }
}
