/*
 * Telemetry sink that writes each event or metric as a timestamped line to telemetrylog.txt beside
 * the entry assembly and echoes it to the console, but only while the TelemetryOptIn setting is
 * true. The setting is checked on every write, so toggling it takes effect at once.
 */
using System;
using System.IO;
using System.Reflection;
using SnagitLite.Settings;
using SnagitLite.Utilities;

namespace SnagitLite.Telemetry
{
    public class FileLoggingTelemetry : ITelemetry
    {
        private readonly ISettings _settings;
        private readonly IFile _file;
        private static readonly string _logDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location ?? "/");
        private static readonly string _logFile = Path.Combine(_logDirectory ?? string.Empty, "telemetrylog.txt");

        public FileLoggingTelemetry(ISettings settings, IFile file)
        {
            _settings = settings;
            _file = file;

            // A log left from an earlier run is cleared at construction, but only when opted in;
            // when opted out, the old file stays.
            if (_file.Exists(_logFile) && _settings.Get<bool>(Setting.TelemetryOptIn))
            {
                _file.Delete(_logFile);
            }
        }

        public void TrackEvent(TelemetryEvent eventType)
        {
            AppendToLog($"TrackEvent  - {eventType}");
        }

        public void TrackMetric(TelemetryMetric metricType, int data)
        {
            AppendToLog($"TrackMetric - {metricType} = {data}");
        }

        public void TrackMetric(TelemetryMetric metricType, double data)
        {
            AppendToLog($"TrackMetric - {metricType} = {data}");
        }

        private void AppendToLog(string eventInfo)
        {
            if (!_settings.Get<bool>(Setting.TelemetryOptIn))
            {
                return;
            }

            _file.AppendAllText(_logFile, $"{DateTime.Now}\t{eventInfo}{Environment.NewLine}");

            Console.WriteLine($"{DateTime.Now}\t{eventInfo}");
        }
    }
}
