/*
 * Runs the preferences dialog. ShowDialog copies the stored capture hotkey and the background,
 * startup and telemetry settings into a view model, shows the dialog built by the UI factory, and
 * writes the values back only when the dialog returns true. The view model is created once in the
 * constructor and reused for every showing, with its commands bound to the private hotkey
 * handlers. Those handlers change only the view model, so a hotkey that is picked, cleared or
 * reset is kept only if the dialog is then accepted. After saving, the run-on-startup committer is
 * called so the stored choice takes effect.
 */
using Unity;
using SnagitLite;
using SnagitLite.Installer;
using SnagitLite.Settings;
using System;
using System.Windows;
using System.Windows.Input;
using WPFCommonViewModel.Command;

namespace LiteRecorderCommon.Settings
{
    public class Preferences : IPreferences
    {
        private readonly ISettings _settings;
        private readonly IUIFactory _uiFactory;
        private readonly IReadOnlySettings _defaults;
        private readonly IHotKeys _hotkeys;
        private readonly PreferencesDialogViewModel _viewModel;
        private readonly IAppConfig _appConfig;
        readonly ISquirrelApp _squirrelApp;
        readonly IStartupSettingsCommitter _startupSettingsCommitter;

        /// <summary>
        /// Unity picks this constructor, which builds the defaults from the build dependencies.
        /// </summary>
        [InjectionConstructor]
        public Preferences(ISettings settings, IUIFactory uiFactory, IHotKeys hotkeys, IAppConfig appConfig, IBuildDependencies dependencies, ISquirrelApp squirrelApp, IStartupSettingsCommitter startupSettingsCommitter)
            : this(settings, uiFactory, hotkeys, appConfig, new SettingsDefaults(dependencies), squirrelApp, startupSettingsCommitter)
        {

        }

        /// <summary>
        /// Takes the defaults as a parameter, so any IReadOnlySettings source can supply the
        /// restore values.
        /// </summary>
        public Preferences(ISettings settings, IUIFactory uiFactory, IHotKeys hotkeys, IAppConfig appConfig, IReadOnlySettings defaults, ISquirrelApp squirrelApp, IStartupSettingsCommitter startupSettingsCommitter)
        {
            _settings = settings;
            _uiFactory = uiFactory;
            _hotkeys = hotkeys;
            _defaults = defaults;
            _appConfig = appConfig;
            _squirrelApp = squirrelApp;
            _startupSettingsCommitter = startupSettingsCommitter;

            
            _viewModel = new PreferencesDialogViewModel
            {
                SetCaptureHotKeyCommand = new RelayCommand<Tuple<Key, ModifierKeys>>(SetCaptureHotKey),
                ClearCaptureHotKeyCommand = new RelayCommand(ClearCaptureHotKey),
                RestoreDefaultKeysCommand = new RelayCommand(RestoreDefaultKeys)
            };
        }

        public void ShowDialog(Window owner)
        {
            Tuple<Key, ModifierKeys> gesture = _settings.Get<Tuple<Key, ModifierKeys>>(Setting.CaptureHotkey);

            // A missing stored gesture gives null, which falls back to Key.None and
            // ModifierKeys.None, the same pair that ClearCaptureHotKey sets.
            _viewModel.CaptureKey = (gesture?.Item1).GetValueOrDefault(Key.None);
            _viewModel.CaptureModifiers = (gesture?.Item2).GetValueOrDefault(ModifierKeys.None);
            _viewModel.ShowRunInBackground = _appConfig.AllowRunInBackground;
            _viewModel.ShowRunOnStartup = _appConfig.AllowRunOnStartup;
            _viewModel.RunInBackground = _settings.Get<bool?>(Setting.EnableRunInBackground);
            _viewModel.TelemetryOptIn = _settings.Get<bool>(Setting.TelemetryOptIn);
            _viewModel.RunOnStartup = _settings.Get<bool>(Setting.EnableRunOnStartup);

            IPreferencesDialog dialog = _uiFactory.CreatePreferencesDialog();
            dialog.Owner = owner;
            dialog.DataContext = _viewModel;

            bool? result = dialog.ShowDialog();
            // Cancelling or closing the window gives false or null, and in either case nothing is
            // saved.
            if (result != null && result.Value)
            {
                _settings.Set(Setting.TelemetryOptIn, _viewModel.TelemetryOptIn);

                var hotkey = Tuple.Create(_viewModel.CaptureKey, _viewModel.CaptureModifiers);
                _settings.Set(Setting.CaptureHotkey, hotkey);

                _settings.Set(Setting.EnableRunInBackground, _viewModel.RunInBackground);
                _settings.Set(Setting.EnableRunOnStartup, _viewModel.RunOnStartup);

                _startupSettingsCommitter.CommitRunOnStartupSettings();
            }
        }

        private void RestoreDefaultKeys()
        {
            // Only the hotkey is reset; the other options keep whatever the dialog shows.
            Tuple<Key, ModifierKeys> hotkeyGesture = _defaults.Get<Tuple<Key, ModifierKeys>>(Setting.CaptureHotkey);

            _viewModel.CaptureKey = hotkeyGesture.Item1;
            _viewModel.CaptureModifiers = hotkeyGesture.Item2;
        }

        private void SetCaptureHotKey(Tuple<Key, ModifierKeys> gesture)
        {
            HotKey key = new HotKey(gesture.Item1, gesture.Item2, () => { });

            // Registering the gesture tests whether it is free. A free gesture is released at
            // once, so the empty action never runs. A gesture that is already taken leaves the
            // previous key in place.
            if (_hotkeys.RegisterHotkey(key))
            {
                _hotkeys.UnregisterHotkey(key);
                _viewModel.CaptureKey = gesture.Item1;
                _viewModel.CaptureModifiers = gesture.Item2;
            }
        }

        private void ClearCaptureHotKey()
        {
            _viewModel.CaptureKey = Key.None;
            _viewModel.CaptureModifiers = ModifierKeys.None;
        }
    }
}
