using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using SnagitLite.Utilities;
using System.Security.Cryptography;

namespace SnagitLite
{
    /// <summary>
    /// Builds an update manager for the given update URL. The IDisposable constraint lets callers
    /// dispose it when done, for example with a using block.
    /// </summary>
    public delegate T CreateUpdateManager<T>(string updateUrl) where T : Squirrel.IUpdateManager, IDisposable;

    /// <summary>
    /// Settings for one product build. They are fixed for the build and set defaults, limits,
    /// messages and which features are available.
    /// </summary>
    public interface IAppConfig
    {
        bool EnableCountdownDefault {get;}
        bool EnableSelectionMagnifier { get; }
        bool EnableSelectionHelp { get; }
        BitmapSource AppIcon { get; }
        string InstallSuccessfulMessage { get;  }
        string CannotLaunchMessage { get;  }
        string CannotLaunchTitle { get; }
        string NoParamsLaunchMessage { get; }
        string NoParamsLaunchTitle { get; }

        /// <summary>
        /// Title of LiteRecorder's HUD window
        /// </summary>
        string HudWindowTitle { get; }

        /// <summary>
        /// If true, Maximum video legth is applied
        /// </summary>
        bool IsDurationLimited { get; }

        /// <summary>
        /// If <see cref="IsDurationLimited"/> is true, then recording duration will be limited to MaxVideoDuration
        /// </summary>
        TimeSpan MaxVideoDuration { get; }

        /// <summary>
        /// Controls whether sign-out is offered in the UI.
        /// </summary>
        bool IsSignOutVisible { get; }

        /// <summary>
        /// Allows application to run in background
        /// </summary>
        bool AllowRunInBackground { get; }

        /// <summary>
        /// If true, app will be allowed to be configured to run on system start up. 
        /// </summary>
        bool AllowRunOnStartup { get; }

        /// <summary>
        /// Mirrors IBuildDependencies.ShowDebugMenu, so this configuration can decide whether the
        /// debug menu appears.
        /// </summary>
        bool ShowDebugMenu { get; }
    }
}
