/*
 * Maps telemetry events and metrics to fixed readable names and returns null for any value that
 * has none. Each instance builds its own two lookup tables when it is created, and they are never
 * changed afterwards.
 */
using SnagitLite.Telemetry;
using System.Collections.Generic;

namespace LiteRecorderCommon.Telemetry
{
    public class EventNameConverter
    {
        /// <summary>
        /// The names don't follow the enum names: CopyImageCapture gives "Copy" and
        /// AddToUploadQueue gives "Upload Queued", so they can't be derived from ToString.
        /// </summary>
        private readonly Dictionary<TelemetryEvent, string> _eventNames = new Dictionary<TelemetryEvent, string>()
        {
            { TelemetryEvent.LaunchWithoutMediaFoundation, "Launch without Media Foundation" },
            { TelemetryEvent.RecordingStarted, "Recording Started" },
            { TelemetryEvent.UploadFailed, "Upload Failed" },
            { TelemetryEvent.UploadSucceeded, "Upload Succeeded" },
            { TelemetryEvent.UploadCanceled, "Upload Canceled" },
            { TelemetryEvent.UploadError, "Upload Error" },
            { TelemetryEvent.RecordingFinished, "Recording Finished" },
            { TelemetryEvent.FullscreenSelection, "Fullscreen selection" },
            { TelemetryEvent.RegionSelection, "Region selection" },
            { TelemetryEvent.WindowSelection, "Window selection" },
            { TelemetryEvent.RecordingCanceled, "Recording Canceled" },
            { TelemetryEvent.ImageCaptured, "Image Captured" },
            { TelemetryEvent.KnowmiaShare, "Knowmia Share" },
            { TelemetryEvent.ScreencastShare, "Screencast Share" },
            { TelemetryEvent.CopyImageCapture, "Copy" },
            { TelemetryEvent.SaveImageCapture, "Save" },
            { TelemetryEvent.KnowmiaLaunch, "Knowmia Launch" },
            { TelemetryEvent.ScreencastLaunch, "Screencast Launch" },
            { TelemetryEvent.DesktopLaunch, "Desktop Launch" },
            { TelemetryEvent.ArrowDrawn, "Arrow Drawn" },
            { TelemetryEvent.CalloutDrawn, "Callout Drawn" },
            { TelemetryEvent.ShapeDrawn, "Shape Drawn" },
            { TelemetryEvent.HighlightDrawn, "Highlight Drawn" },
            { TelemetryEvent.AddToUploadQueue, "Upload Queued" }
        };

        /// <summary>
        /// The duration's name gives minutes as its unit, but this class only supplies the name and
        /// converts no value.
        /// </summary>
        private readonly Dictionary<TelemetryMetric, string> _metricNames = new Dictionary<TelemetryMetric, string>()
        {
                { TelemetryMetric.RecordingDuration, "Recording duration(minutes)" },
                { TelemetryMetric.RecordPip, "Percent with PIP"},
                { TelemetryMetric.RecordSystemAudio, "Percent with System Audio" },
                { TelemetryMetric.RecordMicrophone, "Percent with Microphone" },
                { TelemetryMetric.UploadErrorCode, "Upload Error StatusCode" },
                { TelemetryMetric.RecordingPauseCount, "Pause Count" },
                { TelemetryMetric.RecordCamera, "Percent with Webcam" },
                { TelemetryMetric.AnnotationCount, "Annotation Count"}
        };

        public string GetName(TelemetryEvent e)
        {
            // An unmapped event returns null instead of throwing, so callers have to check the
            // result.
            if (!_eventNames.ContainsKey(e))
            {
                return null;
            }

            return _eventNames[e];
        }

        public string GetName(TelemetryMetric m)
        {
            // Metrics follow the same rule: an unmapped value returns null.
            if (!_metricNames.ContainsKey(m))
            {
                return null;
            }

            return _metricNames[m];
        }
    }
}
