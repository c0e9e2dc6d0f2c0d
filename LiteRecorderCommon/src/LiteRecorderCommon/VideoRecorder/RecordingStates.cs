/*
 * Runs a screen recording in stages, each exposed as an async method that shows UI, awaits a
 * TaskCompletionSource completed by commands or events, then unhooks its handlers and closes its
 * windows before returning. InitializingState waits for the recorder to report ready or an error.
 * RecordingState drives the live recording: it keeps HUD toggles, hotkeys, a duration timer and
 * usage flags, and copies them into the RecordingResult and back into RecorderSettings. It raises
 * confirmation prompts through IRecordingDialog, which RecordingDialog implements by placing
 * buttons on the recording view model. RecordingPreviewState starts uploading the capture at once,
 * then keeps, defers or deletes it based on the user's choice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SnagitLite;
using SnagitLite.PreviewRecording;
using LiteRecorderCommon.Upload;
using LiteRecorderInterfaces;
using VideoPlayerInterfaces;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Utilities;
using SnagitLite.Utilities;
using RecorderUI;
using System.ComponentModel;
using WPFCommonControls.ViewModels;
using CommonManagedRes;
using LiteRecorderCommon.Webcam;
using SnagitLite.Settings;
using WPFCommonViewModel.Command;
using System.Windows.Threading;
using LiteRecorderInterfaces.AVDevices;

namespace LiteRecorderCommon.VideoRecorder
{
    /// <summary>
    /// Keeps the per-call source, window, options and media in fields that each ShowPreviewAsync
    /// call overwrites, so only one preview can be in progress per instance.
    /// </summary>
    public class RecordingPreviewState : IRecordingPreviewState
    {
        private readonly PreviewRecordingViewModel _viewModel;
        private readonly IUIFactory _uiFactory;
        private readonly IMessageBox _messageBox;
        private readonly IUploader _uploader;
        private readonly ILogger _logger;
        private readonly ISignInManager _signInManager;
        private readonly IFile _file;

        private RecordingPreviewOptions _options;
        /// <summary>
        /// Completed once per preview by whichever handler fires first; a second SetResult on the
        /// same source would throw.
        /// </summary>
        private TaskCompletionSource<PreviewResult> _source;
        private IPreviewCaptureWindow _window;
        private ICapture _media;

        public RecordingPreviewState(IUIFactory uiFactory, IMessageBox messageBox, IUploader uploader, ILogger logger, 
            ISignInManager signInManager, IFile file)
        {
            _uiFactory = uiFactory;
            _messageBox = messageBox;
            _uploader = uploader;
            _logger = logger;
            _signInManager = signInManager;
            _file = file;

            // The commands are bound once here, and the view model is reused for every preview
            // this instance shows.
            _viewModel = new PreviewRecordingViewModel();
            _viewModel.UploadCommand = new RelayCommand(OnConfirm);
            _viewModel.DeleteCommand = new RelayCommand(OnDeleting);
            _viewModel.UploadLaterCommand = new RelayCommand(OnUploadLater);
            _viewModel.PlaybackErrorCommand = new RelayCommand<VideoPlayerInterfaces.VideoPlayerErrorEventArgs>(OnVideoPlaybackError);
        }

        /// <summary>
        /// Starts the upload, shows the preview window and waits until the user uploads, defers,
        /// deletes, closes the window or playback fails. It then tears the window down and cancels
        /// the upload unless the result is Upload. Only a Cancel result deletes the file.
        /// </summary>
        public async Task<PreviewResult> ShowPreviewAsync(IVideoCapture media, RecordingPreviewOptions options)
        {
            _source = new TaskCompletionSource<PreviewResult>();
            _media = media;
            // Clearing the path and setting it only after Show keeps the reused view model from
            // carrying the previous capture's path into the new window.
            _viewModel.VideoFilePath = null;
            // With null options the dimensions keep whatever the last preview set, and the
            // notification handler sees a null _options and shows nothing.
            if (options != null)
            {
                _viewModel.OriginalHeight = options.OriginalHeight;
                _viewModel.OriginalWidth = options.OriginalWidth;
            }

            _options = options;

            IUploadable upload = _media.GetUploadable();

            _logger.Log(LogCategory.Information, $"Uploader.StartFileUpload");
            // The upload runs while the user watches the preview; any result other than Upload
            // cancels it below.
            _uploader.StartFileUpload(upload);
            _logger.Log(LogCategory.Information, $"Uploader.StartFileUpload - Completed");

            // Brings the preview back to the front when a sign-in interaction elsewhere finishes;
            // unsubscribed once the result arrives.
            _signInManager.ExternalInteractionCompleted += SignInManager_ExternalInteractionCompleted;

            _window = _uiFactory.CreatePreviewRecordingWindow();
            _window.DataContext = _viewModel;
            _window.ContentRendered += _window_ContentRendered;
            _window.Closing += OnWindowClosing;

            _window.Show();
            _viewModel.VideoFilePath = media.FilePath;

            _logger.Log(LogCategory.Information, $"PreviewState.DoPreview - Preview window activated");

            // Suspends here until one of the command handlers or the Closing handler sets the
            // result.
            PreviewResult result = await _source.Task;

            _signInManager.ExternalInteractionCompleted -= SignInManager_ExternalInteractionCompleted;
            _window.DestroyPreview();
            _window.DataContext = null;
            // Closing must be unhooked before Close, otherwise the programmatic close would run
            // OnWindowClosing and set the already completed source a second time.
            _window.Closing -= OnWindowClosing;
            _window.Close();

            // Both Cancel and DeferUpload stop the running upload; only Upload lets it continue.
            if (result != PreviewResult.Upload)
            {
                await _uploader.CancelAsync(true);
            }

            // DeferUpload keeps the file on disk for a later upload, and only Cancel deletes it.
            // IOException is swallowed, so a failed delete still returns Cancel.
            if (result == PreviewResult.Cancel && _media != null)
            {
                try
                {
                    //
                    // Errors may occur during delete as a result of
                    // removable media being unmounted
                    //
                    await _file.DeleteFileAsync(_media.FilePath);
                }
                catch (IOException) { }
            }

            return result;
        }
        
        private void SignInManager_ExternalInteractionCompleted(object sender, EventArgs e)
        {
            _window.BringToFront();
        }

        private void _window_ContentRendered(object sender, EventArgs e)
        {
            // Shows the optional notification once the window has rendered so it is parented to a
            // visible window.
            if (_options?.Kind == RecordingPreviewOptions.NotificationKind.ShowNotification)
            {
                _messageBox?.ShowModal(_window.GetWindow(), _options.NotificationTitle, _options.NotificationMessage);
            }

            // Unsubscribes itself so the notification appears once per window even if content
            // renders again.
            _window.ContentRendered -= _window_ContentRendered;
        }

        /// <summary>
        /// Closing the window by hand is treated as "upload later", and the close is not cancelled.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            _source.SetResult(PreviewResult.DeferUpload);
        }

        private void OnConfirm()
        {
            _source.SetResult(PreviewResult.Upload);
        }

        /// <summary>
        /// Asks for confirmation first; answering No leaves the source incomplete and the preview
        /// stays open.
        /// </summary>
        private void OnDeleting()
        {
            System.Windows.MessageBoxResult result = _messageBox.ShowModal(_window.GetWindow(), LiteRecorderRes.Resources.DeleteCaptureTitle,
                LiteRecorderRes.Resources.DeleteCaptureText, MessageBoxButton.YesNo, new Dictionary<System.Windows.MessageBoxResult, string>()
                {
                    { System.Windows.MessageBoxResult.Yes, LiteRecorderRes.Resources.DeleteCaptureYes },
                    { System.Windows.MessageBoxResult.No, LiteRecorderRes.Resources.DeleteCaptureNo }
                }, false);

            if (result == System.Windows.MessageBoxResult.Yes)
            {
                _source.SetResult(PreviewResult.Cancel);
            }
        }

        /// <summary>
        /// Maps the player error to text: CouldNotDetermineSize changes only the message,
        /// SourceNotSupported changes both title and message, and any other error keeps the generic
        /// title and unknown-error text. The preview then ends as DeferUpload, so the file is kept.
        /// </summary>
        private void OnVideoPlaybackError(VideoPlayerErrorEventArgs e)
        {
            string title = LiteRecorderRes.Resources.PlaybackErrorTitle;
            string message = LiteRecorderRes.Resources.PlaybackErrorUnknownText;

            switch (e.Error)
            {
                case VideoPlayerError.CouldNotDetermineSize:
                    message = LiteRecorderRes.Resources.PlaybackErrorInvalidDimensionsText;
                    break;

                case VideoPlayerError.SourceNotSupported:
                    title = LiteRecorderRes.Resources.PlaybackErrorInvalidMediaTitle;
                    message = LiteRecorderRes.Resources.PlaybackErrorInvalidMedia;
                    break;
            }

            _messageBox.ShowModal(_window.GetWindow(), title, message);
            _source.SetResult(PreviewResult.DeferUpload);
        }

        private void OnUploadLater()
        {
            _source.SetResult(PreviewResult.DeferUpload);
        }
    }

    /// <summary>
    /// Shows the recording area and a disabled HUD while the recorder starts, and reports either
    /// success or the recorder's error.
    /// </summary>
    public class InitializingState : IInitializingState
    {
        private readonly IVideoRecorderInterop _recorderInterop;
        private readonly IAppConfig _appConfig;
        private readonly ICameraPreview _camPreview;
        private IRecordingWindow _recordingWindow;
        private TaskCompletionSource<VideoRecorderError> _source;

        public InitializingState(IVideoRecorderInterop recorderInterop, IAppConfig appConfig, ICameraPreview camPreview)
        {
            _recorderInterop = recorderInterop;
            _appConfig = appConfig;
            _camPreview = camPreview;
        }

        /// <summary>
        /// Sets up both windows from the settings, subscribes to the interop events, starts
        /// initialization for the recording area and awaits whichever event fires first.
        /// </summary>
        public async Task<VideoRecorderError> InitializeAsync(RecorderSettings settings, IRecordingWindow window, IHudWindow hudWindow)
        {
            _recordingWindow = window;
            _source = new TaskCompletionSource<VideoRecorderError>();

            window.AllowsTransparency = true;
            window.DataContext = new RecorderUI.InitializingViewModel()
            {
                RecordingAreaPoints = new WPFCommonControls.ViewModels.RectangleViewModel(settings.RecordingAreaPoints)
            };
            window.Show();

            // The HUD stays disabled throughout initialization; the system audio toggle gets a
            // no-op command, so it does nothing yet.
            hudWindow.IsEnabled = false;
            hudWindow.DataContext = new RecorderUI.RecordingHudViewModel()
            {
                ShowWebcamToggle = true,
                ToggleSystemAudioCommand = new WPFCommonViewModel.Command.RelayCommand(() => { }),
                RecordWebcam = settings.RecordWebcam,
                MuteMicrophone = settings.MuteMicrophone,
                MuteSystemAudio = settings.MuteSystemAudio,
                IsDurationLimited = _appConfig.IsDurationLimited,
                MaxVideoDuration = _appConfig.MaxVideoDuration
            };

            // Subscribing before Initialize is called means an event raised during the Initialize
            // call itself is not missed.
            _recorderInterop.RecorderInitialized += RecorderInitialized;
            _recorderInterop.RecorderError += RecorderError;
            _recorderInterop.Initialize(settings.RecordingArea);
            _camPreview.InteractionCompleted += PreviewActivated;

            VideoRecorderError result = await _source.Task;

            // The webcam preview is shown whenever RecordWebcam is set, whatever result came back.
            if (settings.RecordWebcam)
            {
                _camPreview.Show(settings, true);
            }

            _recorderInterop.RecorderInitialized -= RecorderInitialized;
            _recorderInterop.RecorderError -= RecorderError;
            _camPreview.InteractionCompleted -= PreviewActivated;
            return result;
        }

        /// <summary>
        /// Gives focus back to the recording window after the user interacts with the camera
        /// preview.
        /// </summary>
        private void PreviewActivated(object s, EventArgs e)
        {
            _recordingWindow?.GetWindow()?.Activate();
        }

        private void RecorderInitialized(object sender, EventArgs e)
        {
            _source.SetResult(VideoRecorderError.None);
        }

        private void RecorderError(object sender, RecorderErrorEventArgs e)
        {
            // The interop is cancelled before the error is passed on, so the caller gets the error
            // only after initialization has been aborted.
            _recorderInterop.Cancel();
            _source.SetResult(e.Error);
        }
    }

    /// <summary>
    /// Presents no window of its own; it sets a dialog view model on the recording view model and
    /// waits for one of its two buttons.
    /// </summary>
    public class RecordingDialog : IRecordingDialog
    {
        private TaskCompletionSource<DialogResult> _source;

        /// <summary>
        /// Shows the dialog until Confirm or Cancel completes the source, then clears it from the
        /// view model.
        /// </summary>
        public async Task<DialogResult> ShowDialogAsync(RecordingDialogOptions options, RecordingViewModel recordingViewModel)
        {
            _source = new TaskCompletionSource<DialogResult>();

            recordingViewModel.Dialog = new RecordingDialogViewModel()
            {
                DialogTitle = options.Title,
                DialogText = options.Message,
                Buttons = new System.Collections.ObjectModel.ObservableCollection<RecordingDialogButtonViewModel>()
                {
                    new RecordingDialogButtonViewModel()
                    {
                        // The first button resumes and returns Cancel; the caller's confirm text
                        // labels the default button, which returns Confirm.
                        Content = LiteRecorderRes.Resources.Resume,
                        Command = new RelayCommand(Cancel),
                        IsCancel = true,
                    },
                    new RecordingDialogButtonViewModel()
                    {
                        Content = options.ConfirmText,
                        Command = new RelayCommand(Confirm),
                        IsDefault = true,
                    },
                }
            };

            var result = await _source.Task;

            recordingViewModel.Dialog = null;
            return result;
        }

        private void Confirm()
        {
            _source.SetResult(DialogResult.Confirm);
        }

        /// <summary>
        /// Public and tolerant, so it can be called with no dialog ever shown or after one has
        /// finished; the null check and TrySetResult make those calls no-ops.
        /// </summary>
        public void Cancel()
        {
            _source?.TrySetResult(DialogResult.Cancel);
        }
    }

    /// <summary>
    /// Runs one recording at a time: it wires the HUD, mini HUD, hotkeys, timer and sleep handling,
    /// awaits the recording task and then tears everything down.
    /// </summary>
    public class RecordingState : IRecordingState
    {
        private readonly IHotKeys _hotKeys;
        private readonly ISleepBlocker _sleepBlocker;
        private readonly ILogger _logger;
        private readonly IRecordingDialog _recordingDialog;
        private readonly IRecordingTaskProvider _recording;
        private readonly RecordingViewModel _recordingViewModel;
        private readonly RecordingHudViewModel _hudViewModel;
        private readonly MiniRecordingHudViewModel _miniHudViewModel;
        private readonly ISleepNotificationProvider _sleepNotifier;
        private readonly IDelayedAction _delayedProgressBarShow;
        private readonly IProgressBar _progressBar;
        private readonly ISettings _preferences;
        private readonly ICameraPreview _camPreview;
        /// <summary>
        /// Ctrl+Shift+W toggles the webcam for as long as a recording runs.
        /// </summary>
        private readonly HotKey _toggleCameraKey;
        /// <summary>
        /// Rebuilt for each recording from the capture hotkey preference; HotKey.Empty only until
        /// the first recording.
        /// </summary>
        private HotKey _pauseHotkey;

        private RecorderSettings _settings;
        private IRecordingWindow _recordingWindow;
        private IHudWindow _hudWindow;
        /// <summary>
        /// The timer only triggers sampling; the duration is summed from wall-clock gaps between
        /// ticks, so a tick that arrives late after 350 ms adds 350 ms, not 200.
        /// </summary>
        private readonly DispatcherTimer _durationTimer;
        private DateTime _tickTime;

        // Usage telemetry to be included in RecordingResult
        private bool _cameraUsed;
        private bool _micUsed;
        private int _pauseCount;
        private bool _sleepNotification;
        private bool _durationLimitExceeded;
        /// <summary>
        /// True only while the recorder may still be stopped; it makes sure Stop is called on the
        /// recorder at most once per recording.
        /// </summary>
        private bool _canStop;

        /// <summary>
        /// Milliseconds of UI message processing after the HUD is shown and before it is enabled
        /// and timing starts.
        /// </summary>
        public int UIProcessingDelay { get; set; } = 500;

        public RecordingState(IHotKeys hotKeys, ISleepBlocker sleepBlocker, IRecordingTaskProvider recording, IRecordingDialog dialog,
            ILogger logger, ISleepNotificationProvider sleepNotificationProvider, IDelayedAction delayedProgressBarShowAction,
            IProgressBar progressBar, IAppConfig appConfig, ISettings settings, ICameraPreview camPreview)
        {
            _hotKeys = hotKeys;
            _sleepBlocker = sleepBlocker;
            _logger = logger;
            _recording = recording;
            _recordingDialog = dialog;
            _sleepNotifier = sleepNotificationProvider;
            _delayedProgressBarShow = delayedProgressBarShowAction;
            _progressBar = progressBar;
            _preferences = settings;
            _camPreview = camPreview;

            _toggleCameraKey = new HotKey(Key.W, ModifierKeys.Control | ModifierKeys.Shift, ToggleWebcam);
            _pauseHotkey = HotKey.Empty;

            _durationTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(200) };
            _durationTimer.Tick += DurationTimerTick;

            _hudViewModel = new RecordingHudViewModel()
            {
                CancelRecordingCommand = new RelayCommand(Cancel),
                FinishRecordingCommand = new RelayCommand(Finish),
                RestartRecordingCommand = new RelayCommand(Restart),
                PauseCommand = new RelayCommand(TogglePause),
                ToggleMicrophoneCommand = new RelayCommand(ToggleMicrophone, () => CanToggleMicrophone() ),
                ToggleSystemAudioCommand = new RelayCommand(ToggleSystemAudio),
                VideoDuration = TimeSpan.Zero,
                ToggleWebcamCommand = new RelayCommand(ToggleWebcam),
                ShowWebcamToggle = true,
                MicOffToolTip = LiteRecorderRes.Resources.MicrophoneMuteTooltip,    // the rest are resources that can not be accessed from the view
                MicOnToolTip = LiteRecorderRes.Resources.MicrophoneUnmuteTooltip,
                SystemAudioOffToolTip = LiteRecorderRes.Resources.SystemAudioMuteTooltip,
                SystemAudioOnToolTip = LiteRecorderRes.Resources.SystemAudioUnmuteTooltip,
                WebcamOffToolTip = LiteRecorderRes.Resources.CamDisableTooltip,
                WebcamOnToolTip = LiteRecorderRes.Resources.CamEnableTooltip,
                IsDurationLimited = appConfig.IsDurationLimited,
                MaxVideoDuration = appConfig.MaxVideoDuration,
            };

            _miniHudViewModel = new MiniRecordingHudViewModel
            {
                ToggleCameraCommand = new RelayCommand(ToggleWebcam, () => _settings.SelectedWebcam != null),
                PauseRecordingCommand = new RelayCommand(TogglePause),
            };

            _recordingViewModel = new RecordingViewModel();
        }

        /// <summary>
        /// Sets up the HUD and recording windows from the settings, registers hotkeys, blocks sleep
        /// and starts the timer, then awaits the recorder. Afterwards it fills the result with
        /// usage data, writes the HUD toggles back to the settings, and removes every handler and
        /// window.
        /// </summary>
        public async Task<RecordingResult> DoRecordingAsync(RecorderSettings settings, IHudWindow hudWindow, IRecordingWindow recordingWindow)
        {
            _hudWindow = hudWindow;
            _recordingWindow = recordingWindow;
            _settings = settings;
            _sleepNotification = false;
            // Stays false until the HUD is enabled, so a stop request during setup closes the
            // windows without stopping the recorder.
            _canStop = false;
            _sleepNotifier.SleepNotification += _sleepNotifier_SleepNotification;

            _recordingViewModel.RecordingAreaPoints = new WPFCommonControls.ViewModels.RectangleViewModel(_settings.RecordingAreaPoints);
            _hudViewModel.EnableWebcamToggle = settings.SelectedWebcam != null;
            // Webcam recording starts on only if it was requested and a webcam is actually
            // selected.
            _hudViewModel.RecordWebcam = settings.RecordWebcam && settings.SelectedWebcam != null;
            _hudViewModel.MuteMicrophone = _settings.MuteMicrophone;
            _hudViewModel.MuteSystemAudio = _settings.MuteSystemAudio;
            _hudViewModel.VideoDuration = TimeSpan.Zero;
            _hudViewModel.Paused = false;
            _miniHudViewModel.RecordWebcam = _hudViewModel.RecordWebcam;
            _miniHudViewModel.ToggleCameraTooltip = _hudViewModel.RecordWebcam ? CommonManagedRes.RecorderUI.WebcamOff : CommonManagedRes.RecorderUI.WebcamOn;

            _hudWindow.DataContext = _hudViewModel;
            _hudWindow.MiniHudDataContext = _miniHudViewModel;
            _hudWindow.IsMiniHudAvailable = true;
            _hudWindow.IsEnabled = false;
            // While recording, the HUD cannot be closed directly; its Closing is cancelled.
            _hudWindow.Closing += OnHudWindowClosing;

            _recordingWindow.AllowsTransparency = true;
            _recordingWindow.DataContext = _recordingViewModel;
            // Closing the recording window ends the recording through Finish.
            _recordingWindow.Closed += OnWindowClosed;

            _recording.VolumeLevelChanged += OnVolumeLevelChanged;
            _recording.SystemAudioLevelChanged += OnSystemAudioLevelChanged;
            _camPreview.InteractionCompleted += CamPreviewActivated;

            // The usage flags start from the HUD's first state and are only ever set true by toggles,
            // so they report whether the feature was used at any point.
            _cameraUsed = _hudViewModel.RecordWebcam;
            _micUsed = !_settings.MuteMicrophone;
            _pauseCount = 0;

            // The capture hotkey preference doubles as the pause/resume hotkey while recording.
            var hotKey = _preferences.Get<Tuple<Key, ModifierKeys>>(Setting.CaptureHotkey);
            _pauseHotkey = new HotKey(hotKey.Item1, hotKey.Item2, TogglePause);
            _hotKeys.RegisterHotkey(_pauseHotkey);
            _hotKeys.RegisterHotkey(_toggleCameraKey);

            _hudWindow.Show(_recordingViewModel.RecordingAreaPoints, _recordingWindow.GetWindow());

            // Paired with AllowSleep once the recording task completes.
            _sleepBlocker.PreventSleep();

            SnagitLite.Utilities.UIMessageProcessor.ProcessUIMessages(UIProcessingDelay);

            _hudWindow.IsEnabled = true;
            _canStop = true;
            _durationLimitExceeded = false;
            // The reference time is taken just before the timer starts so the first tick measures
            // from this point.
            _tickTime = DateTime.Now;
            _durationTimer.Start();

            // Completes when the recorder finishes; the HUD handlers call Stop, Cancel or Restart
            // on it.
            RecordingResult result = await _recording.StartAsync();

            // StopRecording may have scheduled the progress bar; it is closed and any pending
            // delayed show is dropped.
            _progressBar.Close();
            _delayedProgressBarShow.CancelAction();
            _sleepNotifier.SleepNotification -= _sleepNotifier_SleepNotification;

            result.Duration = _hudViewModel.VideoDuration;
            result.MicrophoneUsed = _micUsed;
            result.CameraUsed = _cameraUsed;
            // Counted as picture-in-picture only when the camera was used and the webcam was not
            // full screen.
            result.RecordedPip = _cameraUsed && !settings.FullScreenWebcam;
            result.PauseCount = _pauseCount;
            result.StoppedBySleep = _sleepNotification;
            result.DurationLimitExceeded = _durationLimitExceeded;

            // The final HUD toggles are saved, so the next recording starts with them.
            _settings.RecordWebcam = _hudViewModel.RecordWebcam;
            _settings.MuteSystemAudio = _hudViewModel.MuteSystemAudio;
            _settings.MuteMicrophone = _hudViewModel.MuteMicrophone;
            // An Auto placement does not overwrite the saved one; for example a saved corner
            // placement survives a preview left on Auto.
            _settings.PipPlacement = _camPreview.Placement != PipPlacement.Auto ? _camPreview.Placement : _settings.PipPlacement;
            _settings.PipScale = _camPreview.PipScale;

            _hotKeys.UnregisterHotkey(_toggleCameraKey);
            _hotKeys.UnregisterHotkey(_pauseHotkey);
            _durationTimer.Stop();

            _sleepBlocker.AllowSleep();

            // remove event handlers
            _camPreview.InteractionCompleted -= CamPreviewActivated;
            _recording.VolumeLevelChanged -= OnVolumeLevelChanged;
            _recording.SystemAudioLevelChanged -= OnSystemAudioLevelChanged;
            _recordingWindow.Closed -= OnWindowClosed;
            _hudWindow.Closing -= OnHudWindowClosing;

            // close the UI 
            _hudWindow.Close();
            _recordingWindow.Close();
            _camPreview.Close();

            return result;
        }

        /// <summary>
        /// Re-shows the HUD over the recording area after the camera preview is clicked, so it is
        /// not left behind the preview.
        /// </summary>
        private void CamPreviewActivated(object sender, EventArgs e)
        {
            _hudWindow.Show(_recordingViewModel.RecordingAreaPoints, _recordingWindow?.GetWindow());
        }

        private void OnVolumeLevelChanged(object sender, VolumeLevelEventArgs args)
        {
            // The meter shows 0 while muted, even though the recorder still reports levels.
            _hudViewModel.VolumeLevel = _hudViewModel.MuteMicrophone ? 0 : args.VolumeLevel;
        }

        private void OnSystemAudioLevelChanged(object sender, VolumeLevelEventArgs args)
        {
            _hudViewModel.SystemAudioLevel = _hudViewModel.MuteSystemAudio ? 0 : args.VolumeLevel;
        }

        /// <summary>
        /// A sleep notification marks the result, closes any open confirmation dialog and ends the
        /// recording.
        /// </summary>
        private void _sleepNotifier_SleepNotification(object sender, EventArgs e)
        {
            _sleepNotification = true;
            _recordingDialog.Cancel();   // all the nesecary windows are set to topmost and we need to be able to dismiss the dialog
            Finish();
        }

        private void OnWindowClosed(object sender, EventArgs args)
        {
            Finish();
        }

        /// <summary>
        /// Keeps the HUD open for the whole recording; StopRecording removes this handler before
        /// closing it.
        /// </summary>
        private void OnHudWindowClosing(object sender, CancelEventArgs args)
        {
            args.Cancel = true;
        }

        /// <summary>
        /// Runs from a HUD command as async void. The HUD is disabled before the helper reads
        /// IsEnabled, so the helper restores it to disabled; this method re-enables it only when
        /// the user resumes. Clearing _canStop on confirm keeps a later StopRecording from calling
        /// Stop after Cancel.
        /// </summary>
        private async void Cancel()
        {
            RecordingDialogOptions options = new RecordingDialogOptions()
            {
                Title = LiteRecorderRes.Resources.CancelRecordingDialogTitle,
                Message = LiteRecorderRes.Resources.CancelRecordingDialogText,
                ConfirmText = LiteRecorderRes.Resources.Cancel
            };

            _hudWindow.IsEnabled = false;

            var buttonClicked = await ShowCaptureInterruptDialogAsync(options, DialogResult.Cancel);

            if (buttonClicked == DialogResult.Confirm)
            {
                _canStop = false;
                _recording.Cancel();
            }
            else
            {
                _hudWindow.IsEnabled = true;
            }
        }

        /// <summary>
        /// Same flow as Cancel, but confirming restarts the recorder instead of cancelling it.
        /// </summary>
        private async void Restart()
        {
            RecordingDialogOptions options = new RecordingDialogOptions()
            {
                Title = LiteRecorderRes.Resources.RestartRecordingDialogTitle,
                Message = LiteRecorderRes.Resources.RestartRecordingDialogText,
                ConfirmText = LiteRecorderRes.Resources.StartOver 
            };

            _hudWindow.IsEnabled = false;

            var buttonClicked = await ShowCaptureInterruptDialogAsync(options, DialogResult.Cancel);

            if (buttonClicked == DialogResult.Confirm)
            {
                _canStop = false;
                _recording.Restart();
            }
            else
            {
                _hudWindow.IsEnabled = true;
            }
        }

        /// <summary>
        /// Pauses for the dialog and unpauses only if the recording was running and the dialog
        /// returned unpauseResult. For example: running, then Resume gives Cancel, so it unpauses;
        /// already paused stays paused; Confirm stays paused.
        /// </summary>
        private async Task<DialogResult> ShowCaptureInterruptDialogAsync(RecordingDialogOptions dialog, DialogResult unpauseResult)
        {
            bool wasPaused = _hudViewModel.Paused;
            bool wasEnabled = _hudWindow.IsEnabled;

            _hudWindow.IsEnabled = false;

            if (!_hudViewModel.Paused)
            {
                TogglePause();
            }

            DialogResult result = await _recordingDialog.ShowDialogAsync(dialog, _recordingViewModel);

            _hudWindow.IsEnabled = wasEnabled;

            if (!wasPaused && result == unpauseResult)
            {
                TogglePause();
            }

            return result;
        }

        /// <summary>
        /// Pausing counts the pause, takes one last tick and stops the timer, so paused time is
        /// never added. Resuming resets the reference time; after a 30 s pause the next tick adds
        /// about 0.2 s, not 30.2 s.
        /// </summary>
        private void TogglePause()
        {
            _hudViewModel.Paused = !_hudViewModel.Paused;

            if (_hudViewModel.Paused)
            {
                _recording.Pause(true);
                _pauseCount++;

                // to get the last duration tick captured before paused
                DurationTimerTick();
                _durationTimer.Stop();
                // The mini HUD is hidden while paused and offered again on resume.
                _hudWindow.IsMiniHudAvailable = false;
            }
            else
            {
                _tickTime = DateTime.Now;
                _hudWindow.IsMiniHudAvailable = true;
                _recording.Pause(false);
                _durationTimer.Start();
            }
        }

        /// <summary>
        /// Reached from the Finish button, from sleep and from the recording window closing.
        /// </summary>
        private void Finish()
        {
            _logger.Log(LogCategory.Information, "RecordingState.Finish - Stop button clicked");
            StopRecording();

            // to prevent race conditions where we get another tick after we call stop; while paused
            // the pause already took the last tick, and the paused span does not count
            if (!_hudViewModel.Paused)
                DurationTimerTick();
            _durationTimer.Stop();
        }

        /// <summary>
        /// Schedules the progress bar to appear only if processing lasts over one second;
        /// DoRecordingAsync cancels it once the recorder returns. The handlers are removed before
        /// the windows close, so closing the recording window does not re-enter Finish and the HUD
        /// close is not cancelled.
        /// </summary>
        private void StopRecording()
        {
            _progressBar.CanCancel = false;

            void ShowProgressBarAction()
            {
                _progressBar.Show(LiteRecorderRes.Resources.ProcessingTitle, LiteRecorderRes.Resources.ProcessingMessage);
            }

            _delayedProgressBarShow.PerformActionAfterDelay(ShowProgressBarAction, TimeSpan.FromMilliseconds(1000));

            // The recorder is stopped only once; Finish, the duration limit, sleep and window
            // close can all reach here, also while a dialog has disabled the HUD.
            if (_canStop)
            {
                _canStop = false;
                _hudWindow.IsEnabled = false;
                _durationTimer.Stop();
                _recording.Stop();
            }

            _camPreview.InteractionCompleted -= CamPreviewActivated;
            _hudWindow.Closing -= OnHudWindowClosing;
            _hudWindow.Close();
            _recordingWindow.Closed -= OnWindowClosed;
            _recordingWindow.Close();
        }

        private void ToggleMicrophone()
        {
            _hudViewModel.MuteMicrophone = !_hudViewModel.MuteMicrophone;
            _recording.MuteMicrophone(_hudViewModel.MuteMicrophone);
            
            // Any toggle marks the microphone as used, including muting it.
            _micUsed = true;
        }

        /// <summary>
        /// Also gates the command's enabled state through the RelayCommand predicate.
        /// </summary>
        private bool CanToggleMicrophone()
        {
            // mic toggle is only enabled if we have a selected microphone.
            // There might be an available microphone, but only listed as unknown in the settings.
            return _settings.SelectedMicrophone?.Id != null;
        }

        private void ToggleSystemAudio()
        {
            _hudViewModel.MuteSystemAudio = !_hudViewModel.MuteSystemAudio;
            _recording.MuteSystemAudio(_hudViewModel.MuteSystemAudio);
        }

        private void ToggleWebcam()
        {
            // Without a selected webcam the toggle is disabled, and the hotkey does nothing either.
            if (_settings.SelectedWebcam == null) return;
            // Turning the camera off also marks it as used, because the flag only records that the
            // toggle was touched.
            _hudViewModel.RecordWebcam = !_hudViewModel.RecordWebcam;
            _miniHudViewModel.RecordWebcam = _hudViewModel.RecordWebcam;
            _miniHudViewModel.ToggleCameraTooltip = _hudViewModel.RecordWebcam ? CommonManagedRes.RecorderUI.WebcamOff : CommonManagedRes.RecorderUI.WebcamOn;
            _cameraUsed = true;
            SetPreviewing(_hudViewModel.RecordWebcam);
        }

        /// <summary>
        /// Before hiding, the preview's placement and scale are saved (Auto keeps the old
        /// placement); the HUD is then shown again on top either way.
        /// </summary>
        private void SetPreviewing(bool previewing)
        {
            if (previewing)
            {
                _camPreview.Show(_settings, false);
            }
            else
            {
                _settings.PipPlacement = _camPreview.Placement != PipPlacement.Auto ? _camPreview.Placement : _settings.PipPlacement;
                _settings.PipScale = _camPreview.PipScale;
                _camPreview.Hide();
            }

            _hudWindow?.Show(_recordingViewModel.RecordingAreaPoints, _recordingWindow?.GetWindow());
        }

        /// <summary>
        /// Optional arguments let pause and finish call it directly to capture the final interval.
        /// </summary>
        private void DurationTimerTick(object sender = null, EventArgs e = null)
        {
            _hudViewModel.VideoDuration += DateTime.Now - _tickTime;
            _tickTime = DateTime.Now;

            // Stops once the summed duration reaches the limit; with a 5-minute limit, the first
            // tick at or after 5:00 stops both the timer and the recorder and marks the result.
            if (_hudViewModel.IsDurationLimited && _hudViewModel.VideoDuration >= _hudViewModel.MaxVideoDuration)
            {
                _logger.Log(LogCategory.Information, "RecordingState.DurationTimerTick - Stop due to duration limit");
                _durationTimer.Stop();
                StopRecording();
                _durationLimitExceeded = true;
            }
        }
    }
}
