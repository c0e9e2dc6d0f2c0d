/*
 * Sends recording telemetry. It reports which kind of area selection was confirmed, that recording
 * started along with whether system audio was on, and how the recording ended along with usage
 * metrics.
 */
using SnagitLite.Telemetry;

namespace LiteRecorderCommon.VideoRecorder
{
    public class RecordingTelemetryHelper : IRecordingTelemetryHelper
    {
        private readonly ITelemetry _telemetry;

        public RecordingTelemetryHelper(ITelemetry telemetry)
        {
            _telemetry = telemetry;
        }

        public void TrackEvent(TelemetryEvent e)
        {
            _telemetry.TrackEvent(e);
        }

        public void TrackSelectionConfirmed(SelectionResult selection, System.Windows.Rect finalSelection)
        {
            // Example: a window pick that is not fullscreen gives WindowSelection, but if the
            // final rectangle differs from the picked one the event is RegionSelection anyway.
            var e = TelemetryEvent.FullscreenSelection;
            if (!selection.IsFullscreen)
            {
                e = selection.IsWindow ? TelemetryEvent.WindowSelection : TelemetryEvent.RegionSelection;
            }
            if (selection.Selection != finalSelection)
            {
                // The user made a selection, then clicked mode buttons to make a window or
                // fullscreen selection, and then went back to using the dragged selection.
                e = TelemetryEvent.RegionSelection;
            }
            _telemetry.TrackEvent(e);
        }

        public void TrackRecordingStarted(RecorderSettings settings)
        {
            _telemetry.TrackEvent(TelemetryEvent.RecordingStarted);
            // Reports 1 when system audio is recorded, 0 when it is muted, the inverse of the
            // setting.
            _telemetry.TrackMetric(TelemetryMetric.RecordSystemAudio, settings.MuteSystemAudio ? 0 : 1);
        }

        public void TrackRecordingCompleted(RecordingResult result)
        {
            // A restart counts as a cancel. Every other reason, including FatalError and
            // SystemSuspended, is reported as finished with the full set of metrics.
            if (result.ReasonStopped == RecordingResult.StopReason.Cancelled ||result.ReasonStopped == RecordingResult.StopReason.Restarting) 
            {
                _telemetry.TrackEvent(TelemetryEvent.RecordingCanceled);
            }
            else
            {
                _telemetry.TrackEvent(TelemetryEvent.RecordingFinished);
                _telemetry.TrackMetric(TelemetryMetric.RecordCamera, result.CameraUsed ? 1 : 0);
                _telemetry.TrackMetric(TelemetryMetric.RecordMicrophone, result.MicrophoneUsed ? 1 : 0);
                // Sent in minutes, so 90 seconds is reported as 1.5.
                _telemetry.TrackMetric(TelemetryMetric.RecordingDuration, result.Duration.TotalMinutes);
                _telemetry.TrackMetric(TelemetryMetric.RecordingPauseCount, result.PauseCount);
                _telemetry.TrackMetric(TelemetryMetric.RecordPip, result.RecordedPip ? 1 : 0);
            }
        }
    }
}
