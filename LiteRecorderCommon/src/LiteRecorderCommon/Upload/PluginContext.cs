using System;
using System.IO;
using TechSmith.Win32;
using ExtensibilityFramework = TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.Upload
{
    public class PluginEventArgs : EventArgs
    {
        public string PluginId { get; set; }
        public int EventId { get; set; }
    }

    /// <summary>
    /// Handles passing data to Plugin modules that is needed for their upload process
    /// </summary>
    class PluginContext : ExtensibilityFramework.IPluginContext, ICapturePluginContext
    {
        /// <summary>
        /// Holds a temporary location for plugins who are too lazy to provide their own Preferences directory
        /// (the app's settings folder, which the settings create)
        /// </summary>
        private readonly string _prefsDirectory;
        /// <summary>
        /// Every plugin and module gets this same shared folder, whatever ids it passes in.
        /// </summary>
        private readonly SnagitLite.ISnagitLiteApp _app;
        private readonly SnagitLite.Startup.IStartupParams _startupParams;

        /// <summary>
        /// Arguments are the <see cref="PluginEventArgs.PluginId"/> of the plugin that published the event, and the EventId
        /// </summary>
        public event EventHandler PluginEvent;

        /// <summary>
        /// The event args instances raised by this class are always PluginEventArgs, which
        /// ScreencastUploader casts to without a type check.
        /// </summary>
        public PluginContext(SnagitLite.ISnagitLiteApp app, SnagitLite.Startup.IStartupParams startupParams, Settings.ISettingsDirectoryResolver settingsDirectory)
        {
            _app = app;
            _startupParams = startupParams;
            _prefsDirectory = settingsDirectory.Resolve();
        }

        public nint GetParentWindowHwnd()
        {
            // GetActiveWindow should return the window that our plugin UI is floating over top 
            // of, which would be any one of our upload plugins, since we are displaying their UI.
            return User32.GetActiveWindow();
        }

        public string GetPreferencesDirectory(string pluginId)
        {
            // We don't really want to save any preferences
            return _prefsDirectory;
        }

        /// <summary>
        /// The ids are ignored, so any preference file written for one module, such as
        /// dontPromptUser, is visible to all of them.
        /// </summary>
        public string GetPreferencesDirectory(string pluginId, string moduleId)
        {
            // We don't really want to save any preferences
            return _prefsDirectory;
        }

        public string GetProductName()
        {
            return "techsmithcapturewin";
        }

        /// <summary>
        /// Host is rendered as lowercase text, so renaming its enum members or values changes the
        /// environment string the plugin receives.
        /// </summary>
        public string GetServerEnvironment()
        {
            return _startupParams.Host.ToString().ToLower();
        }

        public void TrackPluginEvent(string pluginId, int eventId)
        {
            // Handlers run synchronously on whatever thread the plugin reports from.
            PluginEvent?.Invoke(this, new PluginEventArgs { PluginId = pluginId, EventId = eventId });
        }
    }
}
