/*
 * Runs one screen capture from region selection to preview. CaptureAsync repeats BeginCaptureAsync
 * while a step asks to redo the selection. Each pass shows the crosshairs, then asks for an image
 * or a video. An image is cut from the screen bitmap taken for that pass, archived and previewed;
 * a video goes through confirmation, initialization, an optional countdown, recording, archiving
 * and preview, with loops for redo and restart requests. The private steps report a StepResult,
 * which CaptureAsync maps to the public CaptureResult, and ResumeCaptureAsync reopens the preview
 * for a file already archived.
 */
namespace LiteRecorderCommon.VideoRecorder
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows;
    using LiteRecorderCommon.Upload;
    using LiteRecorderCommon.ImageCapturing;
    using LiteRecorderCommon.Webcam;
    using LiteRecorderRes;
    using RecorderUI;
    using Selection;
    using SnagitLite;
    using SnagitLite.Telemetry;
    using ObsaDex.Win32;
    using LiteRecorderInterfaces;

    public class CaptureWorkflowController : ICaptureWorkflow
    {
        private readonly IScreenBitmap _screenBitmap;
        private readonly IUIFactory _uiFactory;
        private readonly IMessageBox _messageBox;
        private readonly IRecordingTelemetryHelper _telemetry;
        private readonly ISelectionState _selectionActivator;
        private readonly IPrecaptureChoiceState _captureTypeChoiceState;
        private readonly IPrecaptureVideoState _videoSelectionConfirm;
        private readonly ICountdownState _countdown;
        private readonly IInitializingState _initializer;
        private readonly IRecordingState _recording;
        private readonly IDesktopCapturer _desktopCapturer;
        private readonly ICameraPreview _camPreview;
        private readonly ICaptureArchive _captureArchive;
        private readonly IImagePreviewController _previewImage;
        private readonly IVideoPreviewController _previewRecording;
        /// <summary>
        /// Set for the whole run of CaptureAsync; a call that arrives while it is set returns
        /// Canceled at once without touching any state.
        /// </summary>
        private bool _isCapturing;

        public CaptureWorkflowController(IUIFactory uiFactory, IScreenBitmap screenBitmap, IMessageBox messageBox, IRecordingTelemetryHelper telemetry, ISelectionState selectionActivator, IPrecaptureChoiceState captureTypeChoiceState, IPrecaptureVideoState videoSelectionState, ICountdownState countdown, IInitializingState initializer, IRecordingState recordingState, IDesktopCapturer desktopCapturer, IVideoPreviewController previewRecording, IImagePreviewController previewImage, ICameraPreview camPreview, ICaptureArchive captureArchive)
        {
            _uiFactory = uiFactory;
            _screenBitmap = screenBitmap;
            _messageBox = messageBox;
            _telemetry = telemetry;
            _selectionActivator = selectionActivator;
            _captureTypeChoiceState = captureTypeChoiceState;
            _videoSelectionConfirm = videoSelectionState;
            _countdown = countdown;
            _initializer = initializer;
            _recording = recordingState;
            _desktopCapturer = desktopCapturer;
            _previewRecording = previewRecording;
            _previewImage = previewImage;
            _camPreview = camPreview;
            _captureArchive = captureArchive;
        }

        /// <summary>
        /// Internal step outcomes: RedoSelection sends control back to the crosshairs,
        /// RedoRecording back to the image-or-video choice or to video confirmation, Ok lets
        /// InitializeAndCountdownAsync continue, and the last three end a capture with a result.
        /// </summary>
        enum StepResult
        {
            Ok,
            Cancel,
            RedoSelection,
            RedoRecording,
            CaptureCompleted,
            UploadDeferred,
            UploadCompleted
        }

        public async Task<CaptureResult> CaptureAsync(RecorderSettings settings)
        {
            if(_isCapturing)
                return CaptureResult.Canceled;

            _isCapturing = true;

            // Starting at RedoSelection makes the loop run at least once; it stops at the first
            // other result.
            var stepResult = StepResult.RedoSelection;
            try
            {
                while (stepResult == StepResult.RedoSelection)
                    stepResult = await BeginCaptureAsync(settings);
            }
            finally
            {
                // Cleared even when a step throws, so a later capture is not turned away.
                _isCapturing = false;
            }

            // The upload-queue event is tracked only here, after the flag has been cleared, so a
            // deferred upload from either image or video is counted once.
            if (stepResult == StepResult.UploadDeferred)
                _telemetry.TrackEvent(TelemetryEvent.AddToUploadQueue);

            // Cancel, Ok and any redo value that reaches this point all fall to the default and
            // map to Canceled.
            switch(stepResult)
            {
                case StepResult.UploadCompleted:
                    return CaptureResult.UploadCompleted;

                case StepResult.UploadDeferred:
                    return CaptureResult.UploadDeferred;

                case StepResult.CaptureCompleted:
                    return CaptureResult.CaptureCompleted;

                default:
                    return CaptureResult.Canceled;
            }
        }

        /// <summary>
        /// Each call is one selection pass; it returns RedoSelection when the user asks to pick the
        /// area again, which makes CaptureAsync call it once more.
        /// </summary>
        private async Task<StepResult> BeginCaptureAsync(RecorderSettings settings)
        {
            var selectionResult = await DisplayCrosshairsAsync(settings);

            if (selectionResult.Canceled)
                return StepResult.Cancel;

            // The windows are created only after a selection that was not canceled, and one pair
            // is shared by every redo inside this pass.
            var hudWindow = _uiFactory.CreateHudWindow();
            var recordingWindow = _uiFactory.CreateRecordingWindow();

            var stepResult = StepResult.RedoRecording;
            // Only video can keep this loop going: RecordVideoAsync returns RedoRecording when the
            // user redoes from video confirmation and the choice screen can be shown again, which
            // brings the same windows back to the choice.
            while (stepResult == StepResult.RedoRecording)
            {
                var choiceResult = await ChooseImageOrVideoAsync(settings, hudWindow, recordingWindow);

                if (choiceResult == ChoiceResult.Image)
                    return await CaptureImageAsync(settings);

                // Any choice other than Image or Video ends the pass: Redo becomes RedoSelection,
                // and everything else becomes Cancel.
                if (choiceResult == ChoiceResult.Video)
                    stepResult = await RecordVideoAsync(settings, selectionResult, hudWindow, recordingWindow);

                else return choiceResult == ChoiceResult.Redo ? StepResult.RedoSelection : StepResult.Cancel;
            }

            return stepResult;
        }

        private async Task<SelectionResult> DisplayCrosshairsAsync(RecorderSettings settings)
        {
            // DPI scaling and the screen bitmap are refreshed before each selection, so the
            // crosshairs, and any image later cut from the bitmap, reflect the screen at the start
            // of this pass.
            ScaleUI.InitializeToCurrentDPI();
            _screenBitmap.RefreshBitmap();
            var selectionResult = await _selectionActivator.GetSelectionAsync(settings.SelectionType);

            // On cancel, settings.RecordingArea keeps whatever value it held before.
            if (!selectionResult.Canceled)
                settings.RecordingArea = selectionResult.Selection;

            return selectionResult;
        }

        private async Task<ChoiceResult> ChooseImageOrVideoAsync(RecorderSettings settings, IHudWindow hudWindow, IRecordingWindow recordingWindow)
        {
            var bitmap = _screenBitmap.GetCurrentBitmap();
            var result = await _captureTypeChoiceState.GetCaptureChoice(settings, recordingWindow, hudWindow, bitmap);

            // The recording window stays open only for Video, because the video steps go on using
            // it; for an image, redo or cancel it is closed here.
            if(result != ChoiceResult.Video)
                recordingWindow.Close();

            return result;
        }

        /// <summary>
        /// Closes windows according to the user's answer and returns that answer unchanged for
        /// RecordVideoAsync to act on.
        /// </summary>
        private async Task<PrecaptureVideoResult> ConfirmVideoSettingsAsync(RecorderSettings settings, IHudWindow hudWindow, IRecordingWindow recordingWindow)
        {
            var result = await _videoSelectionConfirm.ActivateAsync(settings, recordingWindow, hudWindow, _screenBitmap.GetCurrentBitmap());

            if(result == PrecaptureVideoResult.Redo)
            {
                hudWindow.Close();
                _camPreview.Close();

                // On redo, the recording window is kept only when the choice screen can come back,
                // since that screen is shown with the same window.
                if (!_captureTypeChoiceState.CanComeBackOnRedo())
                    recordingWindow.Close();
            }

            if(result == PrecaptureVideoResult.Cancel)
            {
                recordingWindow.Close();
                _camPreview.Close();
            }

            // The camera preview is closed after every outcome, including a confirmation to go
            // ahead.
            _camPreview.Close();
            return result;
        }

        /// <summary>
        /// Loops while the recorder asks to restart, each time confirming the video settings again
        /// with the same windows.
        /// </summary>
        private async Task<StepResult> RecordVideoAsync(RecorderSettings settings, SelectionResult selectionResult, IHudWindow hudWindow, IRecordingWindow recordingWindow)
        {
            var stepResult = StepResult.RedoRecording;
            while (stepResult == StepResult.RedoRecording)
            {
                var result = await ConfirmVideoSettingsAsync(settings, hudWindow, recordingWindow);

                if(result == PrecaptureVideoResult.Redo)
                    return _captureTypeChoiceState.CanComeBackOnRedo() ? StepResult.RedoRecording : StepResult.RedoSelection;

                if (result == PrecaptureVideoResult.Cancel)
                    return StepResult.Cancel;

                // CompleteVideoCaptureAsync returns RedoRecording only when the recording stopped
                // with the Restarting reason.
                stepResult = await CompleteVideoCaptureAsync(settings, selectionResult, hudWindow, recordingWindow);
                _camPreview.Close();
            }

            return stepResult;
        }

        /// <summary>
        /// Returns Ok only when initialization succeeds and the countdown, if it is enabled, also
        /// ends without an error; any error closes all three windows, shows a message and returns
        /// Cancel.
        /// </summary>
        private async Task<StepResult> InitializeAndCountdownAsync(RecorderSettings settings, IRecordingWindow recordingWindow, IHudWindow hudWindow)
        {
            var initializeResult = await _initializer.InitializeAsync(settings, recordingWindow, hudWindow);

            if (initializeResult != VideoRecorderError.None)
            {
                hudWindow.Close();
                recordingWindow.Close();
                _camPreview.Close();
                ErrorHelper.DisplayErrorMessage(owner: null, messageBox: _messageBox, error: initializeResult);
                return StepResult.Cancel;
            }

            // With the countdown turned off, recording follows initialization directly.
            if (settings.EnableCountdown)
            {
                var countDownResult = await _countdown.ShowCountdownAsync(settings, recordingWindow);
                if (countDownResult != VideoRecorderError.None)
                {
                    hudWindow.Close();
                    recordingWindow.Close();
                    _camPreview.Close();
                    ErrorHelper.DisplayErrorMessage(owner: null, messageBox: _messageBox, error: countDownResult);
                    return StepResult.Cancel;
                }
            }

            return StepResult.Ok;
        }

        private async Task<StepResult> CompleteVideoCaptureAsync(RecorderSettings settings, SelectionResult selectionResult, IHudWindow hudWindow, IRecordingWindow recordingWindow)
        {
            // The confirmed selection is tracked before initialization, so the event is recorded
            // even when initialization or the countdown later fails.
            _telemetry.TrackSelectionConfirmed(selectionResult, settings.RecordingArea);

            var stepResult = await InitializeAndCountdownAsync(settings, recordingWindow, hudWindow);
            if (stepResult != StepResult.Ok)
                return stepResult;

            _telemetry.TrackRecordingStarted(settings);
            var recordingResult = await _recording.DoRecordingAsync(settings, hudWindow, recordingWindow);
            _telemetry.TrackRecordingCompleted(recordingResult);
            _camPreview.Close();

            // FatalError and Cancelled end the capture as Cancel, and only FatalError shows a
            // message; Restarting asks for a redo; any other reason, including SystemSuspended,
            // counts as a finished recording.
            var reason = recordingResult.ReasonStopped;
            if (reason == RecordingResult.StopReason.FatalError)
            {
                ErrorHelper.DisplayErrorMessage(owner: null, messageBox: _messageBox, error: recordingResult.Error);
                return StepResult.Cancel;
            }
            if (reason == RecordingResult.StopReason.Cancelled)
                return StepResult.Cancel;
            if (reason == RecordingResult.StopReason.Restarting)
            {
                recordingWindow?.Close();
                // The screen bitmap is refreshed before returning, so confirming the settings
                // again shows the current screen.
                _screenBitmap.RefreshBitmap();
                return StepResult.RedoRecording;
            }
            
            var video = _captureArchive.MoveVideoToArchive(recordingResult.FilePath);
            // Height comes before width here, in the order GetPreviewOptions takes them.
            var options = GetPreviewOptions(recordingResult, settings.RecordingArea.Height, settings.RecordingArea.Width);
            var previewResult = await _previewRecording.ShowVideoPreviewAsync(video, options);

            // Any preview result other than DeferUpload or Upload, including Cancel, is reported
            // as CaptureCompleted.
            switch (previewResult)
            {
                case PreviewResult.DeferUpload:
                    return StepResult.UploadDeferred;

                case PreviewResult.Upload:
                    return StepResult.UploadCompleted;

                default:
                    return StepResult.CaptureCompleted;
            }
        }

        /// <summary>
        /// Shows the preview for a file that is already archived, without selection or recording,
        /// and leaves the capturing flag untouched.
        /// </summary>
        public async Task<CaptureResult> ResumeCaptureAsync(string path)
        {
            PreviewResult result;
            // The extension is compared without regard to case, so "clip.MP4" takes the video
            // path; any other extension is opened as an image.
            if (Path.GetExtension(path).Equals(".mp4", StringComparison.OrdinalIgnoreCase))
            {
                result = await _previewRecording.ShowVideoPreviewAsync(path);
            }
            else
            {
                result = await _previewImage.ShowImagePreviewAsync(_captureArchive.OpenImageAsCapture(path));
            }

            switch (result)
            {
                case PreviewResult.DeferUpload:
                    return CaptureResult.UploadDeferred;

                case PreviewResult.Upload:
                    return CaptureResult.UploadCompleted;

                default:
                    return CaptureResult.CaptureCompleted;
            }
        }
        
        /// <summary>
        /// Cuts the selected area from the bitmap taken at selection time, archives it, tracks the
        /// capture and shows the preview.
        /// </summary>
        private async Task<StepResult> CaptureImageAsync(RecorderSettings settings)
        {
            try
            {
                var image = _desktopCapturer.Capture(screenBitmap: _screenBitmap.GetCurrentBitmap(), selectionPixels: settings.RecordingArea);
                var capture = _captureArchive.MoveImageToArchive(image);
                _telemetry.TrackEvent(TelemetryEvent.ImageCaptured);
                var result = await _previewImage.ShowImagePreviewAsync(capture);

                switch (result)
                {
                    case PreviewResult.DeferUpload:
                        return StepResult.UploadDeferred;

                    case PreviewResult.Upload:
                        return StepResult.UploadCompleted;

                    default:
                        return StepResult.CaptureCompleted;
                }
            }
            catch (ArgumentException)
            {
                _messageBox.ShowModal(owner: null, title: Resources.BoundsErrorTitle, message: Resources.BoundsErrorMessage);
                return StepResult.Cancel;
            }
        }

        /// <summary>
        /// Only a recording stopped by SystemSuspended gets a notification in its preview; every
        /// other reason gets plain options that carry just the size.
        /// </summary>
        private static RecordingPreviewOptions GetPreviewOptions(RecordingResult result, double height, double width)
        {
            if (result.ReasonStopped == RecordingResult.StopReason.SystemSuspended)
            {
                return new RecordingPreviewOptions(
                    RecordingPreviewOptions.NotificationKind.ShowNotification,
                    Resources.RecordingStoppedGenericTitle,
                    Resources.RecordingStoppedSystemSuspended,
                    height, width);
            }

            return new RecordingPreviewOptions(height, width);
        }
    }
}
