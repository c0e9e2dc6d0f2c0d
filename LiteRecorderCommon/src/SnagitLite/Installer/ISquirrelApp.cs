using System;

namespace SnagitLite.Installer
{
    /// <summary>
    /// Wraps the Squirrel application helpers. RootAppDirectory is the install root, and ExePath is
    /// the running executable. Every hook is optional; a null action means that event is ignored.
    /// The version passed in is the version being installed, updated or removed.
    /// </summary>
    public interface ISquirrelApp
    {
        string RootAppDirectory { get; }
        string ExePath { get; }

        /// <param name="onInitialInstall">action to be called on application instalation by Squirrel</param>
        /// <param name="onAppUpdate">action to be called on application update by Squirrel</param>
        /// <param name="onAppUninstall">action to be called on application uninstalation by Squirrel</param>
        /// <param name="onFirstRun">action to be called on first run by Squirrel</param>
        void HandleEvents(
            Action<Version> onInitialInstall = null,
            Action<Version> onAppUpdate = null,
            Action<Version> onAppUninstall = null,
            Action onFirstRun = null);
    }
}
