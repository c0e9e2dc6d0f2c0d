/*
 * Declares the result enums, preview factory delegates and step interfaces from which a capture
 * workflow is assembled. Steps such as selection, the image-or-video choice, countdown,
 * initializing, recording, preview and upload each expose an awaitable method. Its result value
 * tells the caller how to go on, so a workflow can await the steps in turn and branch on Cancel,
 * Redo or upload outcomes. The recorder is split in two: a task provider with start, stop, pause
 * and mute controls, and an interop interface that adds callback events and a RecorderState.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Threading;
using System.Security;
using System.Windows.Controls;
using System.Net.Http;
using System.Windows.Media.Animation;

namespace LiteRecorderCommon.VideoRecorder
{
    /// <summary>
    /// Outcome of both ICaptureWorkflow methods; as the first member, Canceled has value 0 and is
    /// therefore default(CaptureResult).
    /// </summary>
    public enum CaptureResult
    {
        Canceled,
        CaptureCompleted,
        UploadDeferred,
        UploadCompleted
    }

    /// <summary>
    /// Returned by IPrecaptureChoiceState.GetCaptureChoice: the two media kinds, plus Redo and
    /// Cancel as ways out of the choice.
    /// </summary>
    public enum ChoiceResult
    {
        Image,
        Video,
        Redo,
        Cancel
    }

    /// <summary>
    /// Parameterless factories for the video and image preview states, whose ShowPreviewAsync
    /// methods both end in a PreviewResult.
    /// </summary>
    public delegate IRecordingPreviewState CreateVideoPreview();
    public delegate IImagePreviewState CreateImagePreview();

    public enum PrecaptureVideoResult
    {
        Start,
        Redo,
        Cancel
    }

    public enum DialogResult
    {
        Confirm,
        Cancel
    }

    public enum UploadStatus
    {
        Succeeded,
        Failed,
        Canceled,
        UploadLater
    }

    /// <summary>
    /// Shared by both preview states and both preview controllers; Cancel is 0 and the default, and
    /// DeferUpload and Upload are the two ways forward.
    /// </summary>
    public enum PreviewResult
    {
        Cancel,
        DeferUpload,
        Upload
    }

    public enum RecorderState
    {
        Idle,
        Initialized,
        Recording
    }
}

namespace LiteRecorderCommon.VideoRecorder
{
    using LiteRecorderCommon.Upload;
    using LiteRecorderInterfaces;
    using RecorderUI;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The countdown reports its outcome as a VideoRecorderError value, which the caller inspects
    /// before going on.
    /// </summary>
    public interface ICountdownState
    {
        Task<VideoRecorderError> ShowCountdownAsync(RecorderSettings settings, IRecordingWindow window);
    }

    /// <summary>
    /// Adds a settable in-memory bitmap to the file path, default file name, save filter and
    /// uploadable that ICapture declares.
    /// </summary>
    public interface IImageCapture : ICapture
    {
        BitmapSource Image { get; set; }
    }

    /// <summary>
    /// A capture holding a recorded video file.
    /// </summary>
    public interface IVideoCapture : ICapture
    {
    }

    public interface IImagePreviewController
    {
        Task<PreviewResult> ShowImagePreviewAsync(IImageCapture capture);
    }

    /// <summary>
    /// Unlike IImagePreviewController, this state also exposes CloseWindow, so its window can be
    /// closed separately from the awaited preview.
    /// </summary>
    public interface IImagePreviewState
    {
        Task<PreviewResult> ShowPreviewAsync(IImageCapture media);
        void CloseWindow();
    }

    /// <summary>
    /// Prepares the recorder before countdown and recording.
    /// </summary>
    public interface IInitializingState
    {
        Task<VideoRecorderError> InitializeAsync(RecorderSettings settings, IRecordingWindow window, IHudWindow hudWindow);
    }

    public interface IPrecaptureChoiceState
    {
        bool CanComeBackOnRedo();

        Task<ChoiceResult> GetCaptureChoice(
            RecorderSettings settings,
            IRecordingWindow recordingWindow,
            IHudWindow hudWindow,
            BitmapSource desktopImage);
    }

    public interface IPrecaptureVideoState
    {
        Task<PrecaptureVideoResult> ActivateAsync(
            RecorderSettings settings,
            IRecordingWindow recordingWindow,
            IHudWindow hudWindow,
            BitmapSource desktopImage);
    }

    /// <summary>
    /// Cancel is a separate synchronous member, so the dialog can be dismissed while its
    /// ShowDialogAsync task is still being awaited.
    /// </summary>
    public interface IRecordingDialog
    {
        Task<DialogResult> ShowDialogAsync(RecordingDialogOptions options, RecordingViewModel recordingViewModel);
        void Cancel();
    }

    public interface IRecordingState
    {
        Task<RecordingResult> DoRecordingAsync(
            RecorderSettings settings,
            IHudWindow hudWindow,
            IRecordingWindow recordingWindow);
    }

    public interface IRecordingTelemetryHelper
    {
        void TrackEvent(SnagitLite.Telemetry.TelemetryEvent e);
        void TrackSelectionConfirmed(SelectionResult selection, Rect finalSelection);
        void TrackRecordingStarted(RecorderSettings settings);
        void TrackRecordingCompleted(RecordingResult result);
    }

    public interface ISelectionState
    {
        Task<SelectionResult> GetSelectionAsync(Selection.SelectionType selectionType);
    }

    public interface ISleepNotificationProvider
    {
        event EventHandler SleepNotification;
    }

    /// <summary>
    /// Takes any ICapture, so images and videos go through one upload method, with
    /// UploadCompleteButtons passed alongside.
    /// </summary>
    public interface IUploadingState
    {
        Task<UploadResultInfo> DoUploadAsync(ICapture media, UploadCompleteButtons completeButtons);
    }

    public interface IVideoPreviewController
    {
        Task<PreviewResult> ShowVideoPreviewAsync(string filePath);
        Task<PreviewResult> ShowVideoPreviewAsync(IVideoCapture video, RecordingPreviewOptions options);
    }
}

namespace LiteRecorderCommon.VideoRecorder
{
    using LiteRecorderInterfaces;

    public interface IVideoRecorderCallbackEvents
    {
        event EventHandler RecorderCanceled;
        event EventHandler RecorderStarted;
        event EventHandler<RecorderStoppedEventArgs> RecorderStopped;
        event EventHandler RecorderInitialized;
        event EventHandler<RecorderErrorEventArgs> RecorderError;
        event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
        event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged;
    }

    /// <summary>
    /// Joins the recorder's actions and callback events and adds State, so a caller can check for
    /// Idle, Initialized or Recording.
    /// </summary>
    public interface IVideoRecorderInterop : IVideoRecorderActions, IVideoRecorderCallbackEvents
    {
        RecorderState State { get; }
    }
}

namespace LiteRecorderCommon.VideoRecorder
{
    using LiteRecorderInterfaces;
    using RecorderUI;
    using System.Threading.Tasks;

    public interface IRecordingPreviewState
    {
        Task<PreviewResult> ShowPreviewAsync(IVideoCapture media, RecordingPreviewOptions options);
    }
}

namespace LiteRecorderCommon.VideoRecorder
{
    using LiteRecorderInterfaces;
    using RecorderUI;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The task from StartAsync carries the RecordingResult, while the synchronous members act on
    /// the recording in the meantime. Pause, ShowWebcam and the two mute methods take a bool, so a
    /// single member covers both directions.
    /// </summary>
    public interface IRecordingTaskProvider
    {
        Task<RecordingResult> StartAsync();
        void Stop();
        void Cancel();
        void Restart();
        void ShowWebcam(bool show, IntPtr handle);
        void MuteMicrophone(bool mute);
        void MuteSystemAudio(bool mute);
        void Pause(bool pause);

        event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
        event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged;
    }
}

namespace LiteRecorderCommon.VideoRecorder
{
    using SnagitLite.Telemetry;
    using System;
    using System.Threading.Tasks;

    public interface ICapture
    {
        string SaveDialogFilter { get; }
        string DefaultFileName { get; }
        string FilePath { get; }
        LiteRecorderCommon.Upload.IUploadable GetUploadable();
    }

    public interface ICaptureWorkflow
    {
        Task<CaptureResult> CaptureAsync(RecorderSettings settings);
        /// <summary>
        /// Starts from an existing file path instead of from RecorderSettings, yet yields the same
        /// CaptureResult.
        /// </summary>
        Task<CaptureResult> ResumeCaptureAsync(string filePath);
    }
}
