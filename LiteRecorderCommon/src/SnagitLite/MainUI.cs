/*
 * Drives the main capture window and its tray of unfinished captures. It builds one view model
 * whose commands call back into this class, and fills it from settings, the entitlements
 * provider's location list and the capture archive. Show refreshes destinations, in-progress
 * captures and the delete-all flag, then stops while a capture runs; otherwise it creates the
 * window lazily and calls Initialize, which hooks tray-icon and second-instance events once. A
 * capture starting unhooks the second-instance handler and hides the window, and completion hooks
 * it again and reshows the window if it still exists. Dialogs opened from the window suppress
 * hotkeys while they are open.
 */
namespace SnagitLite
{
    using Knowmia;
    using Knowmia.Uploader;
    using LiteRecorderCommon;
    using LiteRecorderCommon.CaptureWindow;
    using LiteRecorderCommon.Debug;
    using LiteRecorderCommon.DestinationPicker;
    using LiteRecorderCommon.DestinationPickerWindow;
    using LiteRecorderCommon.SignIn;
    using LiteRecorderCommon.Upload;
    using LiteRecorderCommon.Utilities;
    using LiteRecorderCommon.VideoRecorder;
    using LiteRecorderRes;
    using SnagitLite.Settings;
    using SnagitLite.Startup;
    using SnagitLite.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using VideoPlayerInterfaces;
    using WPFCommonViewModel.Command;
    using Action = System.Action;
    using IUploader = LiteRecorderCommon.Upload.IUploader;
    using MessageBoxResult = System.Windows.MessageBoxResult;
    using Preferences = LiteRecorderCommon.Settings.IPreferences;

    public class MainUI : IMainUI
    {
        /// <summary>
        /// Null until Show creates it, and set back to null by WindowClosed; OnCaptureCompleted
        /// treats a non-null value as the sign that the window should come back after a capture.
        /// </summary>
        private ICaptureWindow _captureWindow;

        private readonly CaptureWindowViewModel _viewModel;
        private readonly ICaptureActivator _capture;
        private readonly IUIFactory _uiFactory;
        private readonly IAppConfig _appConfig;
        private readonly IMessageBox _messageBox;
        private readonly IUploader _uploader;
        private readonly ISignInUI _signInUI;
        private readonly ISettings _settings;
        private readonly INotifyIcon _notifyIcon;
        private readonly ISingleInstance _singleInstance;
        private readonly IDebugOptions _debugActions;
        private readonly IHotKeys _hotkeys;
        private readonly Preferences _preferences;
        private readonly ISignInManager _signInManager;
        private readonly IDestinationChecker _destinationPickerManager;
        private readonly IEntitlementsProvider _entitlementsProvider;
        private readonly ISnagitLiteApp _application;
        private readonly IStartupParams _startupParams;
        private readonly ICaptureArchive _captureArchive;
        private readonly IFile _file;
        private readonly IThumbnailGenerator _thumbs;

        /// <summary>
        /// Lets Initialize attach its event handlers only once, although Show calls it every time
        /// the window is displayed.
        /// </summary>
        private bool _initialized;

        public MainUI(
            ICaptureActivator capture,
            Preferences preferences,
            IUIFactory uiFactory,
            IAppConfig config,
            IMessageBox messageBox,
            IUploader uploader,
            ISignInUI signInUI,
            IStartupParams startupParams,
            ISettings settings,
            INotifyIcon notifyIcon,
            ISingleInstance singleInstance,
            IDebugOptions debugOptions,
            IHotKeys hotkeys,
            ISignInManager signIn,
            IEntitlementsProvider entitlementsProvider,
            IDestinationChecker destinationPickerManager,
            ISnagitLiteApp application,
            ICaptureArchive archive,
            IFile file,
            IThumbnailGenerator thumbs)
        {
            _appConfig = config;
            _capture = capture;
            _uiFactory = uiFactory;
            _messageBox = messageBox;
            _uploader = uploader;
            _signInUI = signInUI;
            _settings = settings;
            _notifyIcon = notifyIcon;
            _singleInstance = singleInstance;
            _debugActions = debugOptions;
            _hotkeys = hotkeys;
            _preferences = preferences;
            _signInManager = signIn;
            _entitlementsProvider = entitlementsProvider;
            _destinationPickerManager = destinationPickerManager;
            _application = application;
            _startupParams = startupParams;
            _captureArchive = archive;
            _file = file;
            _thumbs = thumbs;

            // One view model serves every window Show creates, so state such as the tray list
            // carries over when the window is closed and reopened. ExitProgramCommand is left null
            // when no WPF Application is running.
            _viewModel = new CaptureWindowViewModel
            {
                Topmost = startupParams.LaunchedFromBrowser,

                StartCaptureCommand = new RelayCommand(
                    async () => await _capture.StartCaptureAsync()),
                ExitProgramCommand = (Application.Current != null)
                    ? new RelayCommand(App.Current.ShutdownApp)
                    : null,
                WindowClosedCommand = new RelayCommand(WindowClosed),
                AboutCommand = new RelayCommand(ShowAboutDialog),
                PreferencesCommand = new RelayCommand(ShowPreferences),

                IsDebugVisible = DebugOptionVisible(),
                CrashDeviceEnumerationCommand = new RelayCommand(_debugActions.CrashDeviceEnumeration),
                CrashRecordingCommand = new RelayCommand(_debugActions.CrashRecording),
                SignOutCommand = new RelayCommand(HandleSignOutCommand),
                IsSignOutVisible = _appConfig.IsSignOutVisible,

                WindowIcon = config.AppIcon,

                SetHotkeyCommand = new RelayCommand<Tuple<Key, ModifierKeys>>(SetHotkey),
                ClearHotKeyCommand = new RelayCommand(() => _capture.ClearHotkey()),

                ExitCommand = new RelayCommand(() => App.Current?.ShutdownApp()),

                DismissQueueOnboardingCommand = new RelayCommand(DismissQueueOnboarding),
                DeleteAllCommand = new RelayCommand(DeleteAllCaptures),
            };

            // Setting changes keep the registered hotkey in line with the stored one, capture
            // events hide and reshow the window, and app closing saves the tray-open state.
            _settings.SettingChanged += OnSettingChanged;
            _capture.CaptureStarted += OnCaptureStarted;
            _capture.CaptureCompleted += OnCaptureCompleted;
            application.AppClosing += OnAppClosing;
        }

        public void Show()
        {
            // These refreshes run even while capturing, so the view model is current when the
            // window next appears.
            RefreshDestinations();
            RefreshInProgressCaptures();
            RefreshDeleteAllOptionVisibility();

            // The window stays hidden during a capture; OnCaptureCompleted calls Show again if a
            // window still exists.
            if (_capture.IsCapturing)
            {
                return;
            }

            if (_captureWindow == null)
            {
                _captureWindow = _uiFactory.CreateCaptureWindow();
                _captureWindow.DataContext = _viewModel;
            }

            Initialize();

            _captureWindow.Show();
            _captureWindow.Activate();
            // Restores the window if the user had minimized it.
            _captureWindow.Minimized = false;
        }

        /// <summary>
        /// Rebuilds the tray list from the archive on each call. Each entry's Open command resumes
        /// that capture by full path, and its Delete command asks before removing the file.
        /// </summary>
        private void RefreshInProgressCaptures()
        {
            IEnumerable<TrayItemViewModel> videos = _captureArchive.GetArchivedCaptures()
                .Select(info =>
                {
                    return new TrayItemViewModel
                    {
                        Filename = Path.GetFileNameWithoutExtension(info.FileInfo.FullName),
                        Timestamp = info.FileInfo.CreationTime,
                        Filesize = FileSizeHelper.FileSizeString(info.FileInfo.Length),
                        OpenCommand = new RelayCommand(() => _capture.ResumeCaptureAsync(info.FileInfo.FullName)),
                        DeleteCommand = new RelayCommand(() => DeleteCapture(info.FileInfo.FullName)),
                        Thumbnail = info.Thumbnail
                    };
                });

            _viewModel.InProgressCaptures =
                new ObservableCollection<TrayItemViewModel>(videos);

            // The label carries a count only when there is something to show; three archived
            // captures give the ShowInProgress text followed by " (3)".
            _viewModel.ShowTrayLabel = _viewModel.InProgressCaptures.Count > 0
                ? $"{Resources.ShowInProgress} ({_viewModel.InProgressCaptures.Count})"
                : Resources.ShowInProgress;
        }

        /// <summary>
        /// Asks with a Yes/No box whose captions are overridden; only Yes deletes. The caught
        /// IOException still falls through to the refreshes, so the list is rebuilt from what the
        /// archive now reports.
        /// </summary>
        private void DeleteCapture(string filePath)
        {
            MessageBoxResult result = _messageBox.ShowModal(
                owner: _captureWindow.GetWindow(),
                title: Resources.DeleteCaptureTitle,
                message: Resources.DeleteCaptureMessage,
                buttons: MessageBoxButton.YesNo,
                buttonCaptionsOverride: new Dictionary<MessageBoxResult, string>
                {
                    {MessageBoxResult.Yes, Resources.RecoverDelete },
                    {MessageBoxResult.No, Resources.Cancel }
                });

            if (result == MessageBoxResult.Yes)
            {
                try
                {
                    _file.Delete(filePath);
                }
                catch (IOException)
                {
                    // We attempted it...   Pretend.
                }

                RefreshInProgressCaptures();
                RefreshDeleteAllOptionVisibility();
            }
        }

        /// <summary>
        /// Rebuilds every destination button on each call. The label is the stored location's
        /// display name in the location-based upload mode, which can be null if no location is
        /// stored, and the Resources.Screencast text in any other mode.
        /// </summary>
        private void RefreshDestinations()
        {
            _viewModel.DestinationButtons = new ObservableCollection<CaptureWindowDestinationButtonViewModel>();
            _viewModel.DestinationLabel =
                _settings.Get<UploadMode>(Setting.UploadMode) == UploadMode.Knowmia
                ? _settings.Get<Location>(Setting.UploadLocation)?.DisplayName
                : Resources.Screencast;

            List<Location> locations = _entitlementsProvider.LastLocations();
            // Without a location list not even the trailing Screencast button is added, so the
            // collection stays empty.
            if (locations == null)
            {
                return;
            }

            for (int i = 0; i < locations.Count; i++)
            {
                Location curLocation = locations[i];
                // A button is Checked when its location equals the stored selection under
                // Location's == operator.
                Location currentSelection = _settings.Get<Location>(Setting.UploadLocation);

                _viewModel.DestinationButtons.Add(
                    new CaptureWindowDestinationButtonViewModel
                    {
                        Text = curLocation.DisplayName,
                        Command = new RelayCommand(
                            () =>
                            {
                                // The mode is set before the location, then the whole list is
                                // rebuilt so the Checked mark moves to the clicked button.
                                _settings.Set(Setting.UploadMode,
                                    UploadMode.Knowmia);
                                _settings.Set(Setting.UploadLocation, curLocation);
                                RefreshDestinations();
                            }),
                        Checked = currentSelection == curLocation
                    });
            }

            // Always added after the location buttons, whenever a location list exists.
            _viewModel.DestinationButtons.Add(
                new CaptureWindowDestinationButtonViewModel
                {
                    Text = Resources.Screencast,
                    Command = new RelayCommand(
                        () =>
                        {
                            _settings.Set(Setting.UploadMode, UploadMode.Screencast);
                            // An empty Location replaces the stored one, so no location button
                            // stays checked.
                            _settings.Set(Setting.UploadLocation, new Location());
                            RefreshDestinations();
                        }),
                    Checked = _settings.Get<UploadMode>(Setting.UploadMode) == UploadMode.Screencast
                });
        }

        public void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;

            // Tray-icon clicks reuse Show and the same start command as the window, so both paths
            // behave alike.
            _notifyIcon.ShowMainUIClick += (sender, args) => Show();
            _notifyIcon.StartCaptureClick += (sender, args) => _viewModel.StartCaptureCommand.Execute(null);
            _singleInstance.SecondInstanceLaunched += OnSecondInstanceLaunched;

            RefreshHotkeyUI();
            RefreshInProgressCaptures();
            RefreshDeleteAllOptionVisibility();

            _viewModel.QueueOnboardingDismissed = _settings.Get<bool>(Setting.QueueOnboardingDismissed);
            // The tray opens whenever archived captures exist, and otherwise follows the flag
            // saved by OnAppClosing.
            _viewModel.IsTrayOpen = _viewModel.InProgressCaptures.Count > 0 || _settings.Get<bool>(Setting.IsTrayOpen);

            Tuple<Key, ModifierKeys> hotkey = _settings.Get<Tuple<Key, ModifierKeys>>(Setting.CaptureHotkey);
            // Warns when settings hold a real hotkey but the capture activator has no active one,
            // meaning registration did not take; a stored key with a null ActiveHotkey shows the
            // HotkeyInUse message with no owner window.
            if ((_capture.ActiveHotkey?.Key ?? Key.None) == Key.None && hotkey.Item1 != Key.None)
            {
                _messageBox.ShowModal(null, Resources.HotkeyInUseTitle, Resources.HotkeyInUseMessage);
            }
        }

        public void Hide()
        {
            _captureWindow?.Hide();
        }

        /// <summary>
        /// Dropping the reference makes the next Show create a fresh window. When the tray icon is
        /// disabled after the prompt, the app exits, since nothing would be left to reopen the
        /// window.
        /// </summary>
        private void WindowClosed()
        {
            _captureWindow = null;
            _notifyIcon.PromptIfUndecided();
            if (!_notifyIcon.IsEnabled)
            {
                App.Current?.ShutdownApp();
            }
        }

        private void OnCaptureStarted(object sender, EventArgs e)
        {
            // Unhooked so that launching the app again mid-capture does not bring the window back
            // over the recording.
            _singleInstance.SecondInstanceLaunched -= OnSecondInstanceLaunched;
            _captureWindow?.Hide();
        }

        private void OnCaptureCompleted(object sender, CaptureCompletedEventArgs e)
        {
            if (e.Result == CaptureResult.UploadDeferred)
            {
                // A deferred upload opens the tray while the onboarding has not been dismissed;
                // once dismissed, the tray keeps whatever state it had.
                _viewModel.IsTrayOpen = (!_viewModel.QueueOnboardingDismissed) || _viewModel.IsTrayOpen;
            }

            // Restores the handler removed in OnCaptureStarted; the hotkey UI is refreshed because
            // the active hotkey may have changed.
            _singleInstance.SecondInstanceLaunched += OnSecondInstanceLaunched;
            RefreshHotkeyUI();

            if (_captureWindow != null)
            {
                Show();
            }
        }

        /// <summary>
        /// Mirrors the activator's active hotkey rather than the stored setting, so the UI shows
        /// what is actually registered; with none it shows Key.None and ModifierKeys.None.
        /// </summary>
        private void RefreshHotkeyUI()
        {
            _viewModel.CaptureKey = _capture.ActiveHotkey?.Key ?? Key.None;
            _viewModel.CaptureModifiers = _capture.ActiveHotkey?.Modifiers ?? ModifierKeys.None;
        }

        private void ShowAboutDialog()
        {
            // Suppression is lifted afterwards only if this SuppressHotkeys(true) call returned
            // true.
            bool suppressingHotkeys = _hotkeys.SuppressHotkeys(true);
            Window aboutWindow = _uiFactory.CreateAboutDialog(_captureWindow?.GetWindow());
            aboutWindow.ShowDialog();
            if (suppressingHotkeys)
            {
                _hotkeys.SuppressHotkeys(false);
            }
        }

        private bool DebugOptionVisible()
        {
            return _settings.Get<bool>(Setting.ShowDebugMenu);
        }

        /// <summary>
        /// On OK, the stored location is cleared and the mode set to Unpicked before signing out,
        /// then the window is hidden while sign-in is offered again.
        /// </summary>
        private async void HandleSignOutCommand()
        {
            bool suppressingHotkeys = _hotkeys.SuppressHotkeys(true);

            if (_messageBox.ShowModal(
                    owner: _captureWindow?.GetWindow(),
                    title: Resources.SignOut,
                    message: string.Format(Resources.SignOutMessage, _signInManager.UserName),
                    buttons: MessageBoxButton.OKCancel,
                    buttonCaptionsOverride:
                        new Dictionary<MessageBoxResult, string>
                        {
                        { MessageBoxResult.OK, Resources.SignOut }
                        }) == MessageBoxResult.OK)
            {
                _settings.Set(Setting.UploadLocation, new Location());
                _settings.Set(Setting.UploadMode, UploadMode.Unpicked);
                _signInManager.SignOut();

                Hide();

                bool needDestination = false;
                // Each accepted sign-in runs EnsureDestination; true reshows the window and leaves
                // the loop, false signs out again and shows the sign-in dialog once more.
                while (_signInUI.ShowDialog(null))
                {
                    needDestination = await _destinationPickerManager.EnsureDestination();

                    if (needDestination)
                    {
                        Show();
                        break;
                    }

                    _signInManager.SignOut();
                }

                // Cancelling sign-in without reaching a destination shuts the app down instead of
                // leaving it running with no window.
                if (!needDestination)
                {
                    _application.ShutdownApp();
                }
            }

            if (suppressingHotkeys)
            {
                _hotkeys.SuppressHotkeys(false);
            }
        }

        private void SetHotkey(Tuple<Key, ModifierKeys> gesture)
        {
            _capture.SetHotkey(gesture);
            RefreshHotkeyUI();
        }

        /// <summary>
        /// Only the capture hotkey setting is handled; other settings are ignored here.
        /// </summary>
        private void OnSettingChanged(object sender, SettingChangedEventArgs e)
        {
            if (e.Setting == Setting.CaptureHotkey)
            {
                Tuple<Key, ModifierKeys> hotkey = _settings.Get<Tuple<Key, ModifierKeys>>(Setting.CaptureHotkey);
                // A cleared hotkey is stored as Key.None, which is cleared rather than registered.
                if (hotkey.Item1 == Key.None)
                {
                    _capture.ClearHotkey();
                    RefreshHotkeyUI();
                }
                else
                {
                    // SetHotkey registers the new gesture and then refreshes the UI from what the
                    // activator reports.
                    SetHotkey(hotkey);
                }
            }
        }

        private void OnSecondInstanceLaunched(object sender, SecondInstanceLaunchedEventArgs args)
        {
            // Marking the event handled comes before any UI work; an open sign-in dialog is
            // brought forward instead of the main window when there is one.
            args.Handled = true;

            if (!_signInUI.ActivateCurrentDialog())
            {
                Show();
            }
        }

        private void ShowPreferences()
        {
            bool suppressingHotkeys = _hotkeys.SuppressHotkeys(true);
            _preferences.ShowDialog(_captureWindow?.GetWindow());
            if (suppressingHotkeys)
            {
                _hotkeys.SuppressHotkeys(false);
            }
        }

        private void OnAppClosing(object sender, AppClosingEventArgs e)
        {
            // Saved here so that the next Initialize can restore the tray's open state.
            _settings.Set(Setting.IsTrayOpen, _viewModel.IsTrayOpen);
        }

        private void DismissQueueOnboarding()
        {
            // The view model flag and the stored setting are both set, so the onboarding stays
            // hidden now and after a restart.
            _viewModel.QueueOnboardingDismissed = true;
            _settings.Set(Setting.QueueOnboardingDismissed, true);
        }

        private void DeleteAllCaptures()
        {
            // The list is read once, and the same list is both counted in the prompt and deleted,
            // so captures archived after the prompt opens are not removed. The plural message is
            // used only above one; four captures format DeleteAllMessage with 4, while one or zero
            // use the singular text.
            List<ArchiveEntryInfo> captures = _captureArchive.GetArchivedCaptures();
            MessageBoxResult result = _messageBox.ShowModal(
                owner: _captureWindow?.GetWindow(),
                title: Resources.DeleteAllTitle,
                message: string.Format(captures.Count > 1 ? Resources.DeleteAllMessage : Resources.DeleteAllMessageSingular, captures.Count),
                buttons: MessageBoxButton.OKCancel,
                buttonCaptionsOverride: new Dictionary<MessageBoxResult, string>
                {
                    {MessageBoxResult.OK, Resources.DeleteCaptures }
                },
                reverseDefault: true); // OK is a destructive action so don't default to it

            if (result == MessageBoxResult.OK)
            {
                foreach (ArchiveEntryInfo capture in captures)
                {
                    try
                    {
                        _file.Delete(capture.FileInfo.FullName);
                    }
                    catch (IOException)
                    {
                            // We attempted it...   Pretend.
                        }
                }

                // Refreshing after the loop rebuilds the tray and the delete-all flag from what
                // the archive still holds.
                RefreshInProgressCaptures();
                RefreshDeleteAllOptionVisibility();
            }
        }

        private void RefreshDeleteAllOptionVisibility()
        {
            // Delete-all is offered only while the archive holds at least one capture.
            _viewModel.IsDeleteAllVisible = _captureArchive.GetArchivedCaptures().Count > 0;
        }
    }
}
