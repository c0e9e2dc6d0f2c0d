/*
 * Creates and deletes desktop and Start menu shortcuts, and deletes crash reports.
 */
namespace SnagitLite.Installer
{
    public interface IWindowsShell
    {
        void CreateDesktopShortcut();
        void CreateStartMenuShortcut();
        void DeleteStartMenuShortcut();
        void DeleteDesktopShortcut();
        void DeleteCrashReports();
    } 
}
