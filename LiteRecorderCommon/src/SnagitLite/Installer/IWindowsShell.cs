namespace SnagitLite.Installer
{
    /// <summary>
    /// Shortcut names are spelled as declared. DeleteCrashReports belongs with the uninstall
    /// cleanup.
    /// </summary>
    public interface IWindowsShell
    {
        void CreateDesctopShortcut();
        void CreateStartMenuShortcut();
        void DeleteStartMenuShortcut();
        void DeleteDesctopShortcut();
        void DeleteCrashReports();
    } 
}
