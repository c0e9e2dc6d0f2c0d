/*
 * Starts and resumes screen captures through a shared recorder and keeps at most one running at a
 * time, tracked by IsCapturing. Init must run first: it reads the saved gesture and registers the
 * global hotkey that calls StartCaptureAsync. A capture runs in this order: a destination and
 * sign-in check, then CaptureStarted, then the hotkey is unregistered, then a disk-space prompt,
 * then the recorder. The settings are saved, the hotkey comes back and CaptureCompleted fires on
 * every exit after CaptureStarted. The recorder settings are loaded lazily on first use and reused
 * for every capture. If the app closes mid-capture, a prompt decides whether the close goes ahead.
 */
using System;
using System.Windows;
using LiteRecorderCommon.DestinationPickerWindow;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.VideoRecorder;
using LiteRecorderRes;
using SnagitLite;
using SnagitLite.Settings;
using Selection.UI;
using System.Threading.Tasks;

namespace LiteRecorderCommon
{
    public class CaptureActivator : ICaptureActivator
    {
        public event EventHandler CaptureStarted;
        public event EventHandler<CaptureCompletedEventArgs> CaptureCompleted;

        private readonly ICaptureWorkflow _recorder;
        private readonly IDiskSpacePrompt _diskSpace;
        private readonly ISettings _prefs;
        private readonly IHotKeys _hotkeys;
        private readonly IMessageBox _messageBox;
        private readonly IRecorderSettingsStore _settingsStore;
        private readonly IAppUpdater _updater;
        /// <summary>
        /// Loads the store's saved values into the single RecorderSettings instance on first
        /// access, so every capture reads and changes the same object.
        /// </summary>
        private readonly Lazy<RecorderSettings> _settings;
        private readonly IDestinationChecker _destinationChecker;
        private readonly ISnagitLiteApp _application;
        private readonly ISignInManager _signInManager;
        private readonly ISignInUI _signInUI;

        /// <summary>
        /// Null until Init runs; SetHotkey replaces it and ClearHotkey sets it to HotKey.Empty.
        /// </summary>
        private HotKey _captureHotkey;

        public CaptureActivator(ICaptureWorkflow recorder,
            IDiskSpacePrompt diskSpace,
            RecorderSettings recorderSettings,
            IRecorderSettingsStore settingsStore,
            ISettings preferences,
            IHotKeys hotkeys,
            IMessageBox messageBox,
            IAppUpdater updater,
            IDestinationChecker destinationChecker,
            ISnagitLiteApp application,
            ISignInManager signInManager,
            ISignInUI signInUI)
        {
            _recorder = recorder;
            _diskSpace = diskSpace;
            _prefs = preferences;
            _hotkeys = hotkeys;
            _settingsStore = settingsStore;
            _messageBox = messageBox;
            _updater = updater;
            _destinationChecker = destinationChecker;
            _application = application;
            _signInManager = signInManager;
            _signInUI = signInUI;

            _application.AppClosing += OnAppClosing;

            // Loading waits until Settings is first read, so no store or device lookups happen in
            // the constructor; the passed instance is filled in place and returned.
            _settings = new Lazy<RecorderSettings>(() =>
            {
                _settingsStore.LoadSettings(recorderSettings);
                return recorderSettings;
            });
        }

        public RecorderSettings Settings => _settings.Value;

        public bool IsCapturing { get; private set; }

        /// <summary>
        /// The hotkey is unregistered while a capture runs, so during a capture this returns
        /// HotKey.Empty even though a gesture is set.
        /// </summary>
        public HotKey ActiveHotkey
        {
            get
            {
                if (_hotkeys.IsRegistered(_captureHotkey))
                {
                    return _captureHotkey;
                }

                return HotKey.Empty;
            }
        }

        public void Init()
        {
            // Whether the saved gesture can be registered is not checked here; if RegisterHotkey
            // fails, the field is still set and ActiveHotkey reports Empty.
            var savedHotkey = _prefs.Get<Tuple<System.Windows.Input.Key, System.Windows.Input.ModifierKeys>>(Setting.CaptureHotkey);
            _captureHotkey = new HotKey(savedHotkey.Item1, savedHotkey.Item2, async () => await StartCaptureAsync());

            _hotkeys.RegisterHotkey(_captureHotkey);
        }

        public bool SetHotkey(Tuple<System.Windows.Input.Key, System.Windows.Input.ModifierKeys> gesture)
        {
            var newHotkey = new HotKey(gesture.Item1, gesture.Item2, async () => await StartCaptureAsync());

            // The new gesture is registered before the old one is removed, so on failure the old
            // hotkey stays active and the saved preference is left unchanged.
            if (_hotkeys.RegisterHotkey(newHotkey))
            {
                _hotkeys.UnregisterHotkey(_captureHotkey);
                _captureHotkey = newHotkey;
                _prefs.Set(Setting.CaptureHotkey, gesture);
                return true;
            }

            return false;
        }

        public bool ClearHotkey()
        {
            _hotkeys.UnregisterHotkey(_captureHotkey);
            _captureHotkey = HotKey.Empty;
            // Empty's key and modifiers are saved as the gesture, so the next Init rebuilds a
            // hotkey from them.
            _prefs.Set(Setting.CaptureHotkey, new Tuple<System.Windows.Input.Key, System.Windows.Input.ModifierKeys>(_captureHotkey.Key, _captureHotkey.Modifiers));
            return true;
        }

        public async Task<CaptureResult> StartCaptureAsync()
        {
            // A second request while one runs, such as a hotkey press during a UI-started capture,
            // returns Canceled without raising any event.
            if (IsCapturing)
            {
                return CaptureResult.Canceled;
            }

            // May shut the app down if sign-in and destination cannot be confirmed; this runs
            // before IsCapturing is set, and no capture starts then.
            if (!await PreventNonEntitledCapture())
            {
                return CaptureResult.Canceled;
            }

            IsCapturing = true;
            CaptureStarted?.Invoke(this, EventArgs.Empty);

            // Every path below that raised CaptureStarted registers this hotkey again before
            // returning.
            _hotkeys.UnregisterHotkey(_captureHotkey);
            // A declined prompt undoes the start and still raises CaptureCompleted with Canceled,
            // so each CaptureStarted has a matching completion.
            if (!_diskSpace.Prompt())
            {
                _hotkeys.RegisterHotkey(_captureHotkey);
                IsCapturing = false;
                CaptureCompleted?.Invoke(this, new CaptureCompletedEventArgs(CaptureResult.Canceled));

                return CaptureResult.Canceled;
            }

            // This stays Canceled if CaptureAsync throws, so listeners see Canceled while the
            // exception still leaves the method after the finally block.
            CaptureResult result = CaptureResult.Canceled;
            try
            {
                result = await _recorder.CaptureAsync(Settings);
            }
            finally
            {
                // Device and webcam choices made during the capture are saved even when it was
                // canceled or failed.
                _settingsStore.SaveSettings(Settings);

                _hotkeys.RegisterHotkey(_captureHotkey);
                IsCapturing = false;
                CaptureCompleted?.Invoke(this, new CaptureCompletedEventArgs(result));
            }

            // Reached only when CaptureAsync returned normally; a thrown exception skips this and
            // the update check.
            VideoMemoryInvalidateCache.InvalidateCache();

            // Update notifications are shown only after a capture that was not canceled.
            if (result != CaptureResult.Canceled)
            {
                _updater.DisplayUpdateNotifications();
            }

            return result;
        }

        /// <summary>
        /// Unlike StartCaptureAsync, this skips the destination check and the disk-space prompt and
        /// does not save settings; otherwise the hotkey and events are handled the same way.
        /// </summary>
        public async Task<CaptureResult> ResumeCaptureAsync(string path)
        {
            if (IsCapturing)
            {
                return CaptureResult.Canceled;
            }

            IsCapturing = true;
            _hotkeys.UnregisterHotkey(_captureHotkey);
            CaptureStarted?.Invoke(this, EventArgs.Empty);

            CaptureResult result = CaptureResult.Canceled;
            try
            {
                result = await _recorder.ResumeCaptureAsync(path);
            }
            finally
            {
                IsCapturing = false;
                _hotkeys.RegisterHotkey(_captureHotkey);
                CaptureCompleted?.Invoke(this, new CaptureCompletedEventArgs(result));
            }
            return result;
        }

        private void OnAppClosing(object sender, AppClosingEventArgs args)
        {
            // Prompts only when no earlier handler has already canceled the close; Yes, labelled
            // as deleting the capture, lets the close go on, and any other answer cancels it.
            if (IsCapturing && !args.Cancel)
            {
                var result = _messageBox.ShowModal(null, Resources.CaptureInProgressTitle, Resources.CaptureInProgressMessage,
                    MessageBoxButton.YesNo, new System.Collections.Generic.Dictionary<MessageBoxResult, string>
                    {
                        {MessageBoxResult.Yes, Resources.DeleteCapture},
                        {MessageBoxResult.No, Resources.ResumeCapture}
                    }, false);
                args.Cancel = result != MessageBoxResult.Yes;
            }
        }

        /// <summary>
        /// The sign-in dialog repeats until a destination is confirmed; signing out between tries
        /// lets another account be used. Closing the dialog ends the app and returns false.
        /// </summary>
        private async Task<bool> PreventNonEntitledCapture()
        {
            // When CheckDestination is off, or the destination is already confirmed, the method
            // returns true without showing any UI.
            if (_destinationChecker.CheckDestination && !await _destinationChecker.EnsureDestination())
            {
                // The upload mode stays Unpicked even when a later sign-in attempt succeeds.
                _prefs.Set(Setting.UploadMode, UploadMode.Unpicked);

                var success = false;
                while (_signInUI.ShowDialog(null))
                {
                    if (await _destinationChecker.EnsureDestination())
                    {
                        success = true;
                        break;
                    }
                    // The account just used could not confirm a destination, so it is signed out
                    // before the dialog shows again.
                    _signInManager.SignOut();
                }

                if (!success)
                {
                    _application.ShutdownApp();
                    return false;
                }
            }
            return true;
        }
    }
}
