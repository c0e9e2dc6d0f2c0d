/*
 * Records telemetry events and metrics, where a metric value may be an int or a double.
 */
namespace SnagitLite.Telemetry
{
    public interface ITelemetry
    {
        void TrackEvent(TelemetryEvent eventType);
        void TrackMetric(TelemetryMetric metricType, int data);
        void TrackMetric(TelemetryMetric metricType, double data);
    }
}
