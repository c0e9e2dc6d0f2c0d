/*
 * Supplies the built-in value for a setting when the settings file has none, from a table filled
 * once per instance. Values are stored boxed as objects and cast back on Get, so the requested
 * type must match the stored type exactly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using LiteRecorderCommon.Upload;
using LiteRecorderInterfaces;
using RecorderUI;
using static System.Windows.Input.ModifierKeys;

namespace SnagitLite.Settings
{
    public class SettingsDefaults : IReadOnlySettings
    {
        private readonly Dictionary<Setting, object> _defaults;

        public SettingsDefaults(IBuildDependencies dependencies)
        {
            // Most entries are fixed; the debug menu flag comes from the build dependencies, and
            // the save folder is read from the user's Documents path at construction. The hotkey
            // default is Shift+F11.
            _defaults = new Dictionary<Setting, object>
            {
                { Setting.CaptureCursor, true },
                { Setting.TelemetryOptIn, true },
                { Setting.StartupOnboardingSeen, false },
                { Setting.RecordSystemAudio, false },
                { Setting.UserId, Guid.Empty },
                { Setting.UpdateUrl, string.Empty },
                { Setting.MicSelection, string.Empty },
                { Setting.CamSelection, string.Empty },
                { Setting.SelectionType, Selection.SelectionType.FullScreen },
                { Setting.LogFilePath, string.Empty },
                { Setting.LogCategories, LogCategory.All },
                { Setting.DefaultAnnotationColor, (Color) ColorConverter.ConvertFromString("#FBBB00") },
                { Setting.DefaultCalloutColor, (Color) ColorConverter.ConvertFromString("#000100") },
                { Setting.DefaultCalloutFontFamily, new FontFamily("Arial") },
                { Setting.DefaultCalloutFontSize, 16d },
                { Setting.CaptureHotkey, new Tuple<Key, ModifierKeys>(Key.F11, Shift) },
                { Setting.DefaultSaveDirectory, Environment.GetFolderPath(Environment.SpecialFolder.Personal) },
                { Setting.ShowDebugMenu, dependencies.ShowDebugMenu },
                { Setting.RecordCamera, true },
                { Setting.FullScreenWebcam, false },
                { Setting.UpdateCheckInterval, 1440 },
                { Setting.PipPlacement, PipPlacement.BottomRight },
                { Setting.PipScale, .25 },
                { Setting.UploadMode, UploadMode.Unpicked },
                { Setting.UploadLocation, new Knowmia.Uploader.Location() }, 
                { Setting.IsTrayOpen, false },
                { Setting.DestinationCheckInterval, 1440 }
            };
        }

        public T Get<T>(Setting setting)
        {
            // A missing key yields default(T); a present key read as a different type throws. For
            // example, Get<int> on the 16d font size fails, because a boxed double cannot be
            // unboxed to int.
            return _defaults.ContainsKey(setting) ? (T) _defaults[setting] : default(T);
        }
    }
}
