using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Unity;

namespace SnagitLite.Installer
{
    /// <summary>
    /// The installer's view of this app. The installer starts the exe with one hook argument and
    /// the version, e.g. "--squirrel-install 1.2.0"; after install it starts it once more with
    /// "--squirrel-firstrun". The exe lives in an "app-VERSION" folder under the install root.
    /// </summary>
    public class SquirrelApp : ISquirrelApp
    {
        private const string Install = "--squirrel-install";
        private const string Updated = "--squirrel-updated";
        private const string Obsolete = "--squirrel-obsolete";
        private const string Uninstall = "--squirrel-uninstall";
        private const string FirstRun = "--squirrel-firstrun";

        private readonly string[] _args;

        [InjectionConstructor]
        public SquirrelApp() : this(Environment.GetCommandLineArgs().Skip(1).ToArray())
        {
        }

        public SquirrelApp(string[] args)
        {
            _args = args;
        }

        public string ExePath => Assembly.GetEntryAssembly()?.Location;

        public string RootAppDirectory => Path.GetDirectoryName(Path.GetDirectoryName(ExePath));

        /// <summary>
        /// True for the hooks that the installer runs the exe for and that end the process once
        /// handled; the first run after install starts the app normally.
        /// </summary>
        public static bool IsInstallerEvent(string[] args)
        {
            string hook = args.FirstOrDefault();
            return hook == Install || hook == Updated || hook == Obsolete || hook == Uninstall;
        }

        public void HandleEvents(
            Action<Version> onInitialInstall = null,
            Action<Version> onAppUpdate = null,
            Action<Version> onAppUninstall = null,
            Action onFirstRun = null)
        {
            string hook = _args.FirstOrDefault();
            if (hook == FirstRun)
            {
                onFirstRun?.Invoke();
                return;
            }

            // An unreadable version is passed on as null.
            Version.TryParse(_args.Skip(1).FirstOrDefault() ?? string.Empty, out Version version);
            switch (hook)
            {
                case Install:
                    onInitialInstall?.Invoke(version);
                    break;
                case Updated:
                    onAppUpdate?.Invoke(version);
                    break;
                case Uninstall:
                    onAppUninstall?.Invoke(version);
                    break;
            }
        }
    }
}
