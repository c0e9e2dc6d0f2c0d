/*
 * Lists the 24 telemetry event kinds, covering launch, selection, recording, upload, sharing and
 * annotation.
 */
namespace SnagitLite.Telemetry
{
    /// <summary>
    /// Values are implicit, from 0 (LaunchWithoutMediaFoundation) to 23 (AddToUploadQueue), so
    /// inserting a member shifts every later number.
    /// </summary>
    public enum TelemetryEvent
    {
        LaunchWithoutMediaFoundation,
        RecordingStarted,
        UploadFailed,
        UploadSucceeded,
        UploadCanceled,
        UploadError,
        RecordingFinished,
        FullscreenSelection,
        RegionSelection,
        WindowSelection,
        RecordingCanceled,
        ImageCaptured,
        KnowmiaShare,
        ScreencastShare,
        CopyImageCapture,
        SaveImageCapture,
        ScreencastLaunch,
        KnowmiaLaunch,
        DesktopLaunch,
        ArrowDrawn,
        CalloutDrawn,
        ShapeDrawn,
        HighlightDrawn,
        AddToUploadQueue
    }
}
