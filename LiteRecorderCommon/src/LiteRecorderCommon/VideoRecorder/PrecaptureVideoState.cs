namespace LiteRecorderCommon.VideoRecorder
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using LiteRecorderInterfaces;
    using LiteRecorderInterfaces.AVDevices;
    using LiteRecorderRes;
    using LiteRecorderCommon.Utilities;
    using LiteRecorderCommon.Webcam;
    using RecorderUI;
    using RecorderUI.Utilities;
    using SnagitLite;
    using SnagitLite.Settings;
    using SnagitLite.Utilities;
    using WPFCommonViewModel.Command;

    /// <summary>
    /// Provides the logic for user interaction while they are selecting a screen recording area and then confirming/and changing audio
    /// and camera options.
    /// </summary>
    public class PrecaptureVideoState : IPrecaptureVideoState
    {
        private readonly IVirtualScreen _virtualScreen;
        private readonly ISettings _preferences;
        private readonly IHotKeys _hotkeys;
        private readonly IAVDeviceProvider _deviceProvider;
        private readonly IUIFactory _uiFactory;
        private readonly IMessageBox _messageBox;
        private readonly ScreenSelectionEditor _selectionEdit;
        private readonly ConfirmSelectionHudViewModel _hudVm;
        private readonly IDeviceListener _deviceListener;
        private readonly ILogger _log;
        private readonly ICameraPreview _cameraPreview;

        private HotKey _startHotKey;
        private HotKey _toggleCameraKey;
        private IRecordingWindow _recordingWindow;
        private IHudWindow _hudWindow;
        private RecorderSettings _settings;
        private TaskCompletionSource<PrecaptureVideoResult> _taskSource;

        /// <summary>
        /// InitializesInstance a new instance of the <see cref="PrecaptureVideoState"/> class.
        /// </summary>
        /// <param name="virtualScreen">The virtual screen.</param>
        /// <param name="preferences">User preferences.</param>
        /// <param name="hotkeys">The hotkeys.</param>
        /// <param name="deviceProvider">The device provider.</param>
        /// <param name="uiFactory">The UI factory.</param>
        /// <param name="messageBox">The messagebox provider.</param>
        /// <param name="deviceListener">The device listener.</param>
        /// <param name="log">The log.</param>
        /// <param name="preview">The camera preview.</param>
        public PrecaptureVideoState(IVirtualScreen virtualScreen, ISettings preferences, IHotKeys hotkeys,
            IAVDeviceProvider deviceProvider, IUIFactory uiFactory, IMessageBox messageBox,
            IDeviceListener deviceListener, ILogger log, ICameraPreview preview)
        {
            _virtualScreen = virtualScreen;
            _preferences = preferences;
            _hotkeys = hotkeys;
            _deviceProvider = deviceProvider;
            _uiFactory = uiFactory;
            _messageBox = messageBox;
            _deviceListener = deviceListener;
            _log = log;
            _cameraPreview = preview;
            _startHotKey = HotKey.Empty;
            _toggleCameraKey = HotKey.Empty;

            _selectionEdit = new ScreenSelectionEditor();
            _selectionEdit.ViewModel.SelectionMinSizePixels = RecordingLimits.MinSize;
            _selectionEdit.ViewModel.SelectionMaxSizePixels = RecordingLimits.MaxSize;
            _selectionEdit.ViewModel.EnableVideoScalingRestrictions = true;
            _selectionEdit.ViewModel.SnapToEvenDimensions = true;
            _selectionEdit.DragResizeStarted += DragResizeStarted;
            _selectionEdit.DragResizeFinished += DragResizeFinished;

            _hudVm = new ConfirmSelectionHudViewModel(_selectionEdit.ViewModel)
                {
                    ConfirmSelectionCommand = new RelayCommand(Start),
                    RedoSelectionCommand = new RelayCommand(Redo),
                    TextBoxResizeCommand = new RelayCommand(EnforceRecordingAreaRestrictions),
                    ToggleWebcamCommand = new RelayCommand(ToggleWebcam),
                    MicOffToolTip = Resources.MicrophoneMuteTooltip,
                    MicOnToolTip = Resources.MicrophoneUnmuteTooltip,
                    SystemAudioOffToolTip = Resources.SystemAudioMuteTooltip,
                    SystemAudioOnToolTip = Resources.SystemAudioUnmuteTooltip,
                    WebcamOffToolTip = Resources.CamDisableTooltip,
                    WebcamOnToolTip = Resources.CamEnableTooltip,
                    ShowWebcamToggle = true,
                    ShowSystemAudioToggle = true,
                };
        }

        private void CameraPreview_PlacementChanged(object sender, EventArgs e)
        {
            if (_cameraPreview.Placement != PipPlacement.None)
            {
                _hudVm.PipPlacement = _settings.PipPlacement = _cameraPreview.Placement;
            }
        }

        /// <summary>
        /// Activates the state and waits until the state completes (user presses Start or Cancel recording)
        /// </summary>
        /// <param name="settings">The recording settings.</param>
        /// <param name="recordingWindow">The recording window to use.</param>
        /// <param name="hudWindow">The hud window.</param>
        /// <param name="desktopImage">The desktop image.</param>
        /// <returns></returns>
        public async Task<PrecaptureVideoResult> ActivateAsync(
            RecorderSettings settings,
            IRecordingWindow recordingWindow,
            IHudWindow hudWindow,
            BitmapSource desktopImage)
        {
            _taskSource = new TaskCompletionSource<PrecaptureVideoResult>();
            _recordingWindow = recordingWindow;
            _hudWindow = hudWindow;
            _settings = settings;

            // logic for this state's exit
            recordingWindow.Closed += WindowClosed;
            // The hud must stay alive for the whole state; its Closing handler always cancels the
            // close, so only the recording window can end the state this way.
            hudWindow.Closing += HudClosing;

            // The capture hotkey is read fresh on each activation, so a hotkey changed in
            // preferences between activations takes effect next time.
            var hotkey = _preferences.Get<Tuple<Key, ModifierKeys>>(Setting.CaptureHotkey);
            _startHotKey = new HotKey(hotkey.Item1, hotkey.Item2, Start);
            _hotkeys.RegisterHotkey(_startHotKey);
            // Ctrl+Shift+W toggles the webcam preview the same way as the hud toggle button.
            _toggleCameraKey = new HotKey(Key.W, ModifierKeys.Shift | ModifierKeys.Control, ToggleWebcam);
            _hotkeys.RegisterHotkey(_toggleCameraKey);

            hudWindow.DataContext = _hudVm;
            hudWindow.IsEnabled = true;
            // Editing must start before the hud view model is filled and the area is clamped,
            // because both read RecordingAreaPoints, which StartEditingPoints creates here.
            _selectionEdit.StartEditingPoints(settings.RecordingAreaPoints, recordingWindow, hudWindow, desktopImage);

            SetupHudViewModel(settings);
            // A saved area may no longer fit the current screens or the size limits, so it is
            // clamped before the hud is placed against it.
            EnforceRecordingAreaRestrictions();

            hudWindow.Show(_selectionEdit.ViewModel.RecordingAreaPoints, recordingWindow.GetWindow());
            // The listener is started before VolumeLevelChanged is subscribed, so level events
            // that arrive in between are not shown on the hud.
            StartVolumeListener(_hudVm.SelectedMicrophone);

            _deviceProvider.AudioDeviceAdded += DeviceProvider_AudioDevicesChanged;
            _deviceProvider.AudioDeviceRemoved += DeviceProvider_AudioDevicesChanged;
            _deviceProvider.VideoDeviceAdded += DeviceProvider_VideoDevicesChanged;
            _deviceProvider.VideoDeviceRemoved += DeviceProvider_VideoDevicesChanged;
            _deviceListener.VolumeLevelChanged += OnVolumeLevelChanged;
            _hudVm.PropertyChanged += HudViewModel_PropertyChanged;
            _cameraPreview.InteractionCompleted += CameraPreviewActivated;
            _cameraPreview.PlacementChanged += CameraPreview_PlacementChanged;

            // Start, Redo and closing the recording window each complete this task; the
            // null-conditional calls in those handlers make late triggers after cleanup do
            // nothing.
            PrecaptureVideoResult result = await _taskSource.Task;

            // clean up
            _deviceProvider.AudioDeviceAdded -= DeviceProvider_AudioDevicesChanged;
            _deviceProvider.AudioDeviceRemoved -= DeviceProvider_AudioDevicesChanged;
            _deviceProvider.VideoDeviceAdded -= DeviceProvider_VideoDevicesChanged;
            _deviceProvider.VideoDeviceRemoved -= DeviceProvider_VideoDevicesChanged;
            _deviceListener.VolumeLevelChanged -= OnVolumeLevelChanged;
            _hudVm.PropertyChanged -= HudViewModel_PropertyChanged;
            _cameraPreview.PlacementChanged -= CameraPreview_PlacementChanged;
            // Hotkeys are unregistered before the settings are saved so a late key press cannot
            // complete a task that is already done.
            _hotkeys.UnregisterHotkey(_startHotKey);
            _hotkeys.UnregisterHotkey(_toggleCameraKey);

            // save to settings
            UpdateSettings(_settings);
            // The preview's scale is read before Close so the last size the user chose is kept.
            _settings.PipScale = _cameraPreview.PipScale;

            _deviceListener.Stop();
            _cameraPreview.Close();
            // InteractionCompleted is removed only after Close, so a completion raised while
            // closing still finds the hud and recording window set.
            _cameraPreview.InteractionCompleted -= CameraPreviewActivated;
            recordingWindow.Closed -= WindowClosed;
            hudWindow.Closing -= HudClosing;
            // Clearing the task source makes Start, Redo and WindowClosed do nothing until the
            // next activation.
            _taskSource = null;
            _recordingWindow = null;
            _hudWindow = null;
            _settings = null;

            return result;
        }

        /// <summary>
        /// Called when the camera preview is moved.
        /// </summary>
        private void CameraPreviewActivated(object sender, EventArgs e)
        {
            _hudWindow.Show(_selectionEdit.ViewModel.RecordingAreaPoints, _recordingWindow.GetWindow());
        }

        /// <summary>
        /// Populates the view model for the hud window.
        /// </summary>
        /// <param name="settings">The settings.</param>
        private void SetupHudViewModel(RecorderSettings settings)
        {
            var mics = _deviceProvider.GetDevices(AVDeviceType.Audio);
            var defaultMic = mics.Contains(settings.SelectedMicrophone)
                ? settings.SelectedMicrophone
                : null;

            // Fallback order: the saved microphone if it is still present, then the system
            // default, then the first listed device, else null for no microphone.
            defaultMic = defaultMic ?? _deviceProvider.GetDefaultDevice(AVDeviceType.Audio) ?? mics.FirstOrDefault();

            _hudVm.ShowPipOptions = true;
            _hudVm.ShowPlacementOptions = true;
            _hudVm.IsFullScreenWebcam = settings.FullScreenWebcam;
            _hudVm.PipPlacement = settings.PipPlacement;
            _hudVm.MuteMicrophone = settings.MuteMicrophone;
            _hudVm.MuteSystemAudio = settings.MuteSystemAudio;
            _hudVm.SelectedMicrophone = defaultMic?.Name ?? Resources.NoMicrophone;

            // do not let people toggle the microphone if there is no microphone
            _hudVm.EnableMicrophoneToggle = defaultMic != null;

            // Any null device becomes a null name entry in the list.
            _hudVm.Microphones = new ObservableCollection<string>(mics.Select(mic => mic?.Name));
            // A saved webcam choice is turned off when no video device is present now.
            _hudVm.RecordWebcam = settings.RecordWebcam && this.HasAnyValidWebcams();
            _hudVm.EnableWebcamToggle = this.HasAnyValidWebcams();
            _hudVm.SelectedWebcam = settings.SelectedWebcam?.Name ?? Resources.NoCamera;
            _hudVm.Webcams = GetCurrentWebcamList();

            // With no devices, the "no microphone" text is added so the list is not empty and
            // matches SelectedMicrophone above.
            if (_hudVm.Microphones?.Count == 0)
            {
                _hudVm.Microphones?.Insert(0, Resources.NoMicrophone);
            }
        }

        /// <summary>
        /// Copies the data from the view model into the settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        private void UpdateSettings(RecorderSettings settings)
        {
            // When there is no selection rectangle, Rect.Empty is saved.
            settings.RecordingAreaPoints = _selectionEdit.ViewModel.RecordingAreaPoints?.Rect ?? Rect.Empty;
            // An unknown name, including the "no microphone" text, falls back to the system
            // default device, which may also be null.
            settings.SelectedMicrophone = this.GetDevice(_hudVm.SelectedMicrophone);
            settings.EnableMicrophone = settings.SelectedMicrophone != null;
            settings.MuteMicrophone = _hudVm.MuteMicrophone;
            settings.MuteSystemAudio = _hudVm.MuteSystemAudio;
            // Enabled only when a real webcam name is selected, not the "no camera" entry.
            settings.EnableWebcam = _hudVm.SelectedWebcam != null && _hudVm.SelectedWebcam != Resources.NoCamera;
            settings.RecordWebcam = _hudVm.RecordWebcam;
            settings.FullScreenWebcam = _hudVm.IsFullScreenWebcam;
        }

        /// <summary>
        /// Turns the webcam preview on or off based on the webcam toggle
        /// </summary>
        private void ToggleWebcam()
        {
            // After flipping, a true value means the user just turned the webcam on.
            _hudVm.RecordWebcam = !_hudVm.RecordWebcam;

            if (_hudVm.RecordWebcam)
            {
                SelectWebcamIfNotSelected();
                StartCameraPreview();
                // Reshowing the hud after the preview opens keeps the hud above the new preview
                // window.
                _hudWindow.Show(_selectionEdit.ViewModel.RecordingAreaPoints, _recordingWindow.GetWindow());
                return;
            }

            // Placement and scale are saved before hiding, so the next show restores where the
            // user left the preview; None keeps the earlier placement.
            _settings.PipPlacement = _cameraPreview.Placement != PipPlacement.None
                ? _cameraPreview.Placement
                : _settings.PipPlacement;
            _settings.PipScale = _cameraPreview.PipScale;

            _cameraPreview.Hide();
        }

        /// <summary>
        /// Determines if the webcam is set to not recording but still allowed to use -- as in the case of precapture -- 
        /// and then selects the default device.
        /// </summary>
        private void SelectWebcamIfNotSelected()
        {
            if (_settings != null && _settings.SelectedWebcam == null)
            {
                var defaultWebcam = _deviceProvider.GetDefaultDevice(AVDeviceType.Video);

                _hudVm.SelectedWebcam = defaultWebcam?.Name ?? Resources.NoCamera;
            }
        }

        /// <summary>
        /// Ensures that the screen area is not outside of what is allowed.
        /// </summary>
        private void EnforceRecordingAreaRestrictions()
        {
            var screenHelper = new ScreenBoundsHelper(_virtualScreen);
            var helper = new RecordingLimitsHelper(_virtualScreen);
            // Order: clamp the size to the min and max first, then move the rectangle inside the
            // virtual screen, then apply the recording constraints (even sizes, scaling rules).
            var rect = helper.ApplyRecordingConstraintsPoints(
                screenHelper.FitInsideVirtualScreenPoints(
                    _selectionEdit.ViewModel.RecordingAreaPoints.Rect.ClampSize(
                        _selectionEdit.ViewModel.SelectionMinSizePoints,
                        _selectionEdit.ViewModel.SelectionMaxSizePoints)));

            _selectionEdit.ViewModel.RecordingAreaPoints.Rect = rect;
            // The preview's position depends on the recording area, so it is shown again after the
            // area changes.
            if (_hudVm.RecordWebcam)
            {
                // force the camera to move.
                StartCameraPreview();
            }
        }

        /// <summary>
        /// Starts the volume listener.
        /// </summary>
        /// <param name="micName">Name of the mic.</param>
        private void StartVolumeListener(string micName)
        {
            // Any running listener is stopped first so only one microphone is monitored at a time.
            _deviceListener.Stop();
            // The listener takes the device index in the provider's list, not a name; the
            // parameter is not used and the current hud selection is looked up instead.
            int micIndex = _deviceProvider
                .GetDevices(AVDeviceType.Audio)
                .FindIndex(d => d.Name == _hudVm.SelectedMicrophone);

            // A missing device (index -1, e.g. the "no microphone" text) leaves the listener
            // stopped.
            if (micIndex >= 0)
            {
                _deviceListener.Start(micIndex);
            }
        }

        /// <summary>
        /// Called when the volume level changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="VolumeLevelEventArgs"/> instance containing the event data.</param>
        private void OnVolumeLevelChanged(object sender, VolumeLevelEventArgs args)
        {
            // While muted the meter reads 0 even though the listener keeps running.
            _hudVm.VolumeLevel = _hudVm.MuteMicrophone ? 0 : args.VolumeLevel;
        }

        /// <summary>
        /// Called whenever the hud properties are changing.
        /// </summary>
        private void HudViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e?.PropertyName == nameof(ConfirmSelectionHudViewModel.SelectedWebcam))
            {
                // Null when the "no camera" entry or a removed device is selected, which also
                // switches RecordWebcam off below.
                _settings.SelectedWebcam = _deviceProvider
                    .GetDevices(AVDeviceType.Video)
                    .Find(device => device?.Name == _hudVm.SelectedWebcam);
                _settings.EnableWebcam = this.HasAnyValidWebcams();
                _hudVm.EnableWebcamToggle = this.HasAnyValidWebcams();
                _hudVm.RecordWebcam = _settings.SelectedWebcam != null && this.HasAnyValidWebcams();
                // The old preview is closed first so a changed device is opened fresh.
                _cameraPreview.Close();

                if (_settings.EnableWebcam && _hudVm.RecordWebcam)
                {
                    // The hud is hidden and shown again around the preview start so it ends up
                    // above the new preview.
                    _hudWindow.Hide();
                    StartCameraPreview();
                    _hudWindow.Show(_selectionEdit.ViewModel.RecordingAreaPoints, _recordingWindow.GetWindow());
                }

                // Returns early; the webcam branch does not fall through to the other property
                // checks.
                return;
            }

            if (e?.PropertyName == nameof(ConfirmSelectionHudViewModel.SelectedMicrophone))
            {
                StartVolumeListener(_hudVm.SelectedMicrophone);
            }
            else if (e?.PropertyName == nameof(ConfirmSelectionHudViewModel.IsFullScreenWebcam))
            {
                // The owner is cleared before the preview closes so the hud is not tied to the
                // preview window it is losing.
                _hudWindow.Owner = null;
                _cameraPreview.Close();
                // Settings are updated first so the preview reopens with the new full-screen
                // choice.
                UpdateSettings(_settings);
                _hudWindow.Show(_selectionEdit.ViewModel.RecordingAreaPoints, _recordingWindow.GetWindow());

                if (_hudVm.RecordWebcam)
                {
                    StartCameraPreview();
                }
            }
            else if (e?.PropertyName == nameof(ConfirmSelectionHudViewModel.PipPlacement))
            {
                _settings.PipScale = _cameraPreview.PipScale;
                _settings.PipPlacement = _hudVm.PipPlacement;

                // reshow the preview when changing its placment
                if (_hudVm.RecordWebcam)
                {
                    // Show is called on the already open preview, which moves it to the new
                    // placement.
                    _cameraPreview.Show(_settings, false);
                }
            }
        }

        /// <summary>
        /// Whenever camera devices are removed from the system, call this event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AVDeviceChangedEventArgs"/> instance containing the event data.</param>
        private void DeviceProvider_VideoDevicesChanged(object sender, AVDeviceChangedEventArgs e)
        {
            _hudVm.Webcams = GetCurrentWebcamList();

            // If the selected camera was unplugged, selection moves to the first entry, the "no
            // camera" item.
            if (!_hudVm.Webcams.Contains(_hudVm.SelectedWebcam))
            {
                _hudVm.SelectedWebcam = _hudVm.Webcams.FirstOrDefault();
            }
        }

        /// <summary>
        /// Called when audio device added or removed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AVDeviceChangedEventArgs"/> instance containing the event data.</param>
        private void DeviceProvider_AudioDevicesChanged(object sender, AVDeviceChangedEventArgs e)
        {
            _hudVm.Microphones =
                new ObservableCollection<string>(
                    _deviceProvider.GetDevices(AVDeviceType.Audio).Select(mic => mic?.Name));

            if (!_hudVm.Microphones.Contains(_hudVm.SelectedMicrophone))
            {
                // The message box is centred over whichever window exists, preferring the camera
                // preview, then the hud, then the recording window.
                Window parent = _cameraPreview?.GetWindow() ?? _hudWindow?.GetWindow() ?? _recordingWindow?.GetWindow();

                // With no microphone before, a plugged-in one removed nothing.
                if (_hudVm.SelectedMicrophone != Resources.NoMicrophone)
                {
                    _messageBox.ShowCentered(
                        parent,
                        Resources.MicRemovedNotificationTitle,
                        Resources.MicRemovedNotificationMessage,
                        _selectionEdit.ViewModel.RecordingAreaPoints.Rect);
                }

                // The "no microphone" text when no audio devices remain; changing the value also
                // restarts the volume listener through PropertyChanged.
                _hudVm.SelectedMicrophone = _hudVm.Microphones.FirstOrDefault() ?? Resources.NoMicrophone;
            }
        }

        /// <summary>
        /// Gets the device reference for this device. Uses the default device if this is not possible to locate 
        /// the provided device.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <returns></returns>
        private AVDevice GetDevice(string deviceName)
        {
            var mics = _deviceProvider.GetDevices(AVDeviceType.Audio).Where(mic => mic?.Name == deviceName).ToList();

            if (!mics.Any())
            {
                return _deviceProvider.GetDefaultDevice(AVDeviceType.Audio);
            }

            return mics.FirstOrDefault();
        }

        /// <summary>
        /// Starts the camera preview.
        /// </summary>
        private void StartCameraPreview()
        {
            // Settings are synced from the hud first so the preview uses the current webcam and
            // full-screen choice.
            UpdateSettings(_settings);

            // Without a webcam id there is nothing to open, so the preview is not shown.
            if (string.IsNullOrEmpty(_settings.SelectedWebcamId))
            {
                return;
            }

            if (!_cameraPreview.Show(_settings, false))
            {
                // When the camera fails to open, "no camera" is selected, which through
                // PropertyChanged turns webcam recording off.
                _hudVm.SelectedWebcam = Resources.NoCamera;
            }
            else
            {
                // reset the owner again incase it has changed.
                _cameraPreview.Owner = _recordingWindow.GetWindow();
            }
        }

        /// <summary>
        /// Adds a "No Webcam" option
        /// </summary>
        private ObservableCollection<string> GetCurrentWebcamList()
        {
            var webcams = new ObservableCollection<string>(
                this._deviceProvider.GetDevices(AVDeviceType.Video).Select(d => d?.Name));

            // The "no camera" entry always comes first, so FirstOrDefault on this list never
            // returns null.
            webcams.Insert(0, Resources.NoCamera);

            return webcams;
        }

        private bool HasAnyValidWebcams()
        {
            return this._deviceProvider.GetDevices(AVDeviceType.Video).Any();
        }

        /// <summary>
        /// Called when [drag resize started].
        /// </summary>
        private void DragResizeStarted(object sender, EventArgs e)
        {
            // Scale is saved before hiding so the preview comes back at the same size after the
            // resize.
            _settings.PipScale = _cameraPreview.PipScale;
            _cameraPreview.Hide();
        }

        /// <summary>
        /// Called when [drag resize finished].
        /// </summary>
        private void DragResizeFinished(object sender, EventArgs e)
        {
            if (_hudVm.RecordWebcam)
            {
                StartCameraPreview();

                // Ensure the camera preview JUST started gets put above the hud.
                Dispatcher.CurrentDispatcher.BeginInvoke(
                    (Action)(() => _hudWindow?.Show(
                        _selectionEdit.ViewModel.RecordingAreaPoints, _recordingWindow?.GetWindow())),
                    DispatcherPriority.Loaded);
            }
        }

        /// <summary>
        /// Gets you out of this state by pressing "Start"
        /// </summary>
        private void Start()
        {
            _taskSource?.SetResult(PrecaptureVideoResult.Start);
        }

        /// <summary>
        /// Exits this state by flagging it to being redone via pressing "Redo"
        /// </summary>
        private void Redo()
        {
            _taskSource?.SetResult(PrecaptureVideoResult.Redo);
        }

        /// <summary>
        /// Exits the sthe state by canceling via the window being closed
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            _taskSource?.SetResult(PrecaptureVideoResult.Cancel);
        }

        /// <summary>
        /// Hud closes too early
        /// </summary>
        private void HudClosing(object sender, CancelEventArgs e)
        {
            // Every close of the hud is cancelled, so it can only be hidden, never closed.
            e.Cancel = true;
        }
    }
}
