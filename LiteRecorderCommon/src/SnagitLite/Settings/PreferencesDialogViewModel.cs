/*
 * View-model holding the preference dialog's editable values and its hotkey commands, with each
 * property raising change notification through SetProperty so bindings refresh. It holds no logic
 * of its own: the commands are assigned from outside, and the dialog's key handler executes
 * SetCaptureHotKeyCommand with a gesture built from the pressed key.
 */
using System.Windows.Input;
using WPFCommonViewModel.ViewModel;

namespace SnagitLite.Settings
{
    public class PreferencesDialogViewModel : ViewModelBase
    {
        private bool _telemetryOptIn;
        /// <summary>
        /// Nullable, allowing a third, unset state besides on and off.
        /// </summary>
        private bool? _runInBackground;
        private bool _showRunInBackground;
        private bool _runOnStartup;
        private bool _showRunOnStartup;
        /// <summary>
        /// The capture hotkey is held as a key plus modifiers, matching the key-and-modifier pair
        /// the defaults store for CaptureHotkey.
        /// </summary>
        private Key _captureKey;
        private ModifierKeys _captureModifiers;
        private ICommand _setCaptureHotKeyCommand;
        private ICommand _clearCaptureHotKeyCommand;
        private ICommand _restoreDefaultKeysCommand;

        public bool TelemetryOptIn
        {
            get => _telemetryOptIn;
            set => SetProperty(ref _telemetryOptIn, value);
        }

        public bool? RunInBackground
        {
            get => _runInBackground;
            set => SetProperty(ref _runInBackground, value);
        }

        public bool ShowRunInBackground
        {
            get => _showRunInBackground;
            set => SetProperty(ref _showRunInBackground, value);
        }

        public bool RunOnStartup
        {
            get => _runOnStartup;
            set => SetProperty(ref _runOnStartup, value);
        }

        public bool ShowRunOnStartup
        {
            get => _showRunOnStartup;
            set => SetProperty(ref _showRunOnStartup, value);
        }

        public Key CaptureKey
        {
            get { return _captureKey; }
            set { SetProperty(ref _captureKey, value); }
        }

        public ModifierKeys CaptureModifiers
        {
            get { return _captureModifiers; }
            set { SetProperty(ref _captureModifiers, value); }
        }

        /// <summary>
        /// Assigned from outside; the dialog's key handler executes it with each recognised gesture
        /// as the parameter.
        /// </summary>
        public ICommand SetCaptureHotKeyCommand
        {
            get { return _setCaptureHotKeyCommand; }
            set { SetProperty(ref _setCaptureHotKeyCommand, value); }
        }

        public ICommand ClearCaptureHotKeyCommand
        {
            get { return _clearCaptureHotKeyCommand; }
            set { SetProperty(ref _clearCaptureHotKeyCommand, value); }
        }

        public ICommand RestoreDefaultKeysCommand
        {
            get { return _restoreDefaultKeysCommand; }
            set { SetProperty(ref _restoreDefaultKeysCommand, value); }
        }
    }
}
