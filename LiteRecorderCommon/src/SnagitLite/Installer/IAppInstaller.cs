/*
 * Handles the application's installer events in one call.
 */
namespace SnagitLite.Installer
{
    public interface IAppInstaller
    {
        void HandleInstallerEvents();
    }
}
