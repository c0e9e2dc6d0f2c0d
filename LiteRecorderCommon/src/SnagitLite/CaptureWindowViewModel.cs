/*
 * Holds the capture window's bindable state: position, topmost and tray flags, the capture hotkey,
 * icon, labels, two collections and the commands the view invokes. Each property pairs a private
 * field with a getter and a setter that passes the field by ref, with the property's name, to
 * SetProperty. Nothing in the class fills these values or links one property to another, so an
 * outside owner assigns commands, collections and labels in any order, and the view reads them. A
 * null command, collection or label is a normal state here.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LiteRecorderCommon.CaptureWindow;
using WPFCommonViewModel.ViewModel;

namespace SnagitLite
{
    /// <summary>
    /// Bindable state for the capture window. Every setter raises change notification through
    /// SetProperty. Commands are assigned from outside and are null until set.
    /// </summary>
    public class CaptureWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// NaN means no position has been set. A WPF window given NaN for Left and Top lets the
        /// system place it.
        /// </summary>
        private double _left = double.NaN;
        /// <summary>
        /// Like _left, this stays NaN until a caller sets it, and setting only Left leaves Top NaN,
        /// so the position is only partly given.
        /// </summary>
        private double _top = double.NaN;
        private ObservableCollection<CaptureWindowDestinationButtonViewModel> _destinationButtons;
        /// <summary>
        /// The tray starts open. Every other flag here starts false.
        /// </summary>
        private bool _isTrayOpen = true;
        /// <summary>
        /// The window is not kept above others until a caller sets Topmost to true.
        /// </summary>
        private bool _topmost;
        private ICommand _startCaptureCommand;
        private bool _isDebugVisible;
        private ICommand _crashDeviceEnumerationCommand;
        private ICommand _crashRecordingCommand;
        private ICommand _exitProgramCommand;
        private ICommand _windowClosedCommand;
        private ICommand _helpCommand;
        private ICommand _aboutCommand;
        private ICommand _preferencesCommand;
        private ICommand _signOutCommand;
        private bool _isSignOutVisible;
        /// <summary>
        /// Defaults are Key.None and ModifierKeys.None, meaning no capture hotkey is set.
        /// </summary>
        private System.Windows.Input.Key _captureKey;
        private System.Windows.Input.ModifierKeys _captureModifiers;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private BitmapSource _windowIcon;
        private ICommand _setHotkeyCommand;
        private ICommand _clearHotKeyCommand;
        private ICommand _exitCommand;
        private ObservableCollection<TrayItemViewModel> _inProgressCaptures;
        private string _showTrayLabel;
        private bool _queueOnboardingDismissed;
        private ICommand _dismissQueueOnboardingCommand;
        private string _destinationLabel;
        private ICommand _deleteAllCommand;
        private bool _isDeleteAllVisible;

        /// <summary>
        /// Replacing the whole collection notifies through SetProperty. Adding or removing items
        /// notifies through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<CaptureWindowDestinationButtonViewModel> DestinationButtons
        {
            get { return _destinationButtons; }
            set
            {
                // Each setter passes nameof rather than a string literal, so renaming a property
                // also renames the notification that bindings match on.
                SetProperty(ref _destinationButtons, value, nameof(DestinationButtons));
            }
        }

        public bool Topmost
        {
            get { return _topmost; }
            set
            {
                SetProperty(ref _topmost, value, nameof(Topmost));
            }
        }

        /// <summary>
        /// NaN compared with == is false even against NaN, so code that checks for an unset
        /// position must call double.IsNaN instead.
        /// </summary>
        public double Left
        {
            get { return _left; }
            set
            {
                SetProperty(ref _left, value, nameof(Left));
            }
        }

        /// <summary>
        /// Shares the NaN rule with Left: test double.IsNaN(Top), not Top == double.NaN.
        /// </summary>
        public double Top
        {
            get { return _top; }
            set
            {
                SetProperty(ref _top, value, nameof(Top));
            }
        }

        public ICommand StartCaptureCommand
        {
            get { return _startCaptureCommand; }
            set
            {
                SetProperty(ref _startCaptureCommand, value, nameof(StartCaptureCommand));
            }
        }

        public bool IsDebugVisible
        {
            get { return _isDebugVisible; }
            set
            {
                SetProperty(ref _isDebugVisible, value, nameof(IsDebugVisible));
            }
        }

        public ICommand CrashDeviceEnumerationCommand
        {
            get { return _crashDeviceEnumerationCommand; }
            set
            {
                SetProperty(ref _crashDeviceEnumerationCommand, value, nameof(CrashDeviceEnumerationCommand));
            }
        }

        public ICommand CrashRecordingCommand
        {
            get { return _crashRecordingCommand; }
            set
            {
                SetProperty(ref _crashRecordingCommand, value, nameof(CrashRecordingCommand));
            }
        }

        public ICommand ExitProgramCommand
        {
            get { return _exitProgramCommand; }
            set
            {
                SetProperty(ref _exitProgramCommand, value, nameof(ExitProgramCommand));
            }
        }

        public ICommand WindowClosedCommand
        {
            get { return _windowClosedCommand; }
            set
            {
                SetProperty(ref _windowClosedCommand, value, nameof(WindowClosedCommand));
            }
        }

        public ICommand HelpCommand
        {
            get { return _helpCommand; }
            set { SetProperty(ref _helpCommand, value, nameof(HelpCommand)); }
        }

        public ICommand AboutCommand
        {
            get { return _aboutCommand; }
            set { SetProperty(ref _aboutCommand, value, nameof(AboutCommand)); }
        }

        public ICommand PreferencesCommand
        {
            get { return _preferencesCommand; }
            set { SetProperty(ref _preferencesCommand, value, nameof(PreferencesCommand)); }
        }

        public ICommand SignOutCommand
        {
            get { return _signOutCommand; }
            set { SetProperty(ref _signOutCommand, value, nameof(SignOutCommand)); }
        }

        /// <summary>
        /// Visibility and command are separate members: hiding sign-out through this flag does not
        /// null or disable SignOutCommand, and the reverse also holds.
        /// </summary>
        public bool IsSignOutVisible
        {
            get { return _isSignOutVisible; }
            set { SetProperty(ref _isSignOutVisible, value, nameof(IsSignOutVisible)); }
        }

        /// <summary>
        /// Key and ModifierKeys resolve through the System.Windows.Input using, the same types the
        /// fields name in full.
        /// </summary>
        public Key CaptureKey
        {
            get { return _captureKey; }
            set { SetProperty(ref _captureKey, value, nameof(CaptureKey)); }
        }

        /// <summary>
        /// ModifierKeys is a flags enum, so a combination such as Control plus Shift is stored as
        /// one value with both bits set.
        /// </summary>
        public ModifierKeys CaptureModifiers
        {
            get { return _captureModifiers; }
            set { SetProperty(ref _captureModifiers, value, nameof(CaptureModifiers)); }
        }

        public BitmapSource WindowIcon
        {
            get { return _windowIcon; }
            set { SetProperty(ref _windowIcon, value, nameof(WindowIcon)); }
        }

        public ICommand SetHotkeyCommand
        {
            get { return _setHotkeyCommand; }
            set { SetProperty(ref _setHotkeyCommand, value, nameof(SetHotkeyCommand)); }
        }

        /// <summary>
        /// Binding paths must use this exact spelling, ClearHotKeyCommand with a capital K, which
        /// differs from SetHotkeyCommand.
        /// </summary>
        public ICommand ClearHotKeyCommand
        {
            get { return _clearHotKeyCommand; }
            set { SetProperty(ref _clearHotKeyCommand, value, nameof(ClearHotKeyCommand)); }
        }
        
        /// <summary>
        /// ExitCommand and ExitProgramCommand have separate fields; assigning one leaves the other
        /// null until it is assigned too.
        /// </summary>
        public ICommand ExitCommand
        {
            get { return _exitCommand;}
            set { SetProperty(ref _exitCommand, value, nameof(ExitCommand));}
        }
        /// <summary>
        /// Null until assigned, so bindings see no items before then.
        /// </summary>
        public ObservableCollection<TrayItemViewModel> InProgressCaptures
        {
            get { return _inProgressCaptures; }
            set { SetProperty(ref _inProgressCaptures, value, nameof(InProgressCaptures)); }
        }
        
        public bool IsTrayOpen
        {
            get { return _isTrayOpen; }
            set { SetProperty(ref _isTrayOpen, value, nameof(IsTrayOpen)); }
        }

        /// <summary>
        /// Label strings start null until a caller assigns them.
        /// </summary>
        public string ShowTrayLabel
        {
            get { return _showTrayLabel; }
            set { SetProperty(ref _showTrayLabel, value, nameof(ShowTrayLabel)); }
        }

        /// <summary>
        /// Nothing in this class ties DismissQueueOnboardingCommand to this flag, so whatever runs
        /// that command must set QueueOnboardingDismissed itself for the change to reach the view.
        /// </summary>
        public bool QueueOnboardingDismissed
        {
            get { return _queueOnboardingDismissed; }
            set { SetProperty(ref _queueOnboardingDismissed, value, nameof(QueueOnboardingDismissed)); }
        }

        public ICommand DismissQueueOnboardingCommand
        {
            get { return _dismissQueueOnboardingCommand; }
            set { SetProperty(ref _dismissQueueOnboardingCommand, value, nameof(DismissQueueOnboardingCommand)); }
        }

        public string DestinationLabel
        {
            get { return _destinationLabel; }
            set { SetProperty(ref _destinationLabel, value, nameof(DestinationLabel)); }
        }

        public ICommand DeleteAllCommand
        {
            get { return _deleteAllCommand; }
            set { SetProperty(ref _deleteAllCommand, value, nameof(DeleteAllCommand)); }
        }

        /// <summary>
        /// Independent of DeleteAllCommand: setting this false hides nothing from code that still
        /// invokes the command, and setting the command to null does not clear this flag.
        /// </summary>
        public bool IsDeleteAllVisible
        {
            get { return _isDeleteAllVisible; }
            set { SetProperty(ref _isDeleteAllVisible, value, nameof(IsDeleteAllVisible)); }
        }
    }
}
