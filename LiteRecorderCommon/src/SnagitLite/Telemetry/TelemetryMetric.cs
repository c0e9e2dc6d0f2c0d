/*
 * Names the 8 telemetry metrics, numbered implicitly from 0 to 7.
 */
namespace SnagitLite.Telemetry
{
    public enum TelemetryMetric
    {
        RecordingDuration,
        RecordMicrophone,
        RecordSystemAudio,
        UploadErrorCode,
        RecordingPauseCount,
        RecordCamera,
        AnnotationCount,
        RecordPip
    }
}
