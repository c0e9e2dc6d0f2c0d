/*
 * Tests two writers the app uses at start. FileLoggingTelemetry appends events and metrics to
 * telemetrylog.txt only while TelemetryOptIn is set. FileLogger appends lines to
 * Setting.LogFilePath for the categories in the Setting.LogCategories mask. Both read their
 * settings again on each call, so a change made after construction takes effect at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LiteRecorderCommon.Logging;
using LiteRecorderInterfaces;
using SnagitLite.Settings;
using SnagitLite.Telemetry;
using SnagitLite.Utilities;
using Xunit;

namespace LiteRecorder.Tests.Start
{
    public class LogTests
    {
        /// <summary>
        /// Files in memory: appended text per path, and the paths that exist.
        /// </summary>
        private class MemoryFile : IFile
        {
            /// <summary>
            /// A path exists only once text has been appended to it, and deleting it removes its
            /// text.
            /// </summary>
            public readonly Dictionary<string, string> Text = new Dictionary<string, string>();
            public bool Exists(string filePath) => Text.ContainsKey(filePath);
            public void Delete(string filePath) => Text.Remove(filePath);
            public void AppendAllText(string filePath, string contents) => Text[filePath] = (Text.TryGetValue(filePath, out var t) ? t : "") + contents;
            /// <summary>
            /// Any call to one of these fails the test, so the telemetry under test may use only
            /// Exists, Delete and AppendAllText.
            /// </summary>
            public void Copy(string source, string dest) => throw new NotSupportedException();
            public void Move(string source, string dest) => throw new NotSupportedException();
            public string ReadAllText(string filePath) => throw new NotSupportedException();
            public void WriteAllText(string filePath, string contents) => throw new NotSupportedException();
            public Stream CreateReadStream(string filePath) => throw new NotSupportedException();
            public Stream CreateWriteStream(string filePath) => throw new NotSupportedException();
            public Task DeleteFileAsync(string filePath) => throw new NotSupportedException();
            /// <summary>
            /// The creation time always reads as now, and setting it does nothing.
            /// </summary>
            public DateTime GetCreationTime(string filepath) => DateTime.Now;
            public void SetCreationTime(string filepath, DateTime creationTime) { }
        }

        [Fact]
        public void TelemetryIsKeptOnlyWhileOptedIn()
        {
            var settings = new MemorySettings();
            var file = new MemoryFile();
            var telemetry = new FileLoggingTelemetry(settings, file);
            // TelemetryOptIn was never set, so MemorySettings reads it as false and nothing is
            // written.
            telemetry.TrackEvent(TelemetryEvent.DesktopLaunch);
            Assert.Empty(file.Text);

            settings.Set(Setting.TelemetryOptIn, true);
            telemetry.TrackEvent(TelemetryEvent.DesktopLaunch);
            telemetry.TrackMetric(TelemetryMetric.AnnotationCount, 3);
            // Both the event and the metric go to one file.
            var log = Assert.Single(file.Text);
            Assert.EndsWith("telemetrylog.txt", log.Key);
            // Empty entries are removed, so the newline after the last line is not counted as a
            // line.
            string[] lines = log.Value.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            // EndsWith skips whatever each line holds before its tab.
            Assert.EndsWith("\tTrackEvent  - DesktopLaunch", lines[0]);
            Assert.EndsWith("\tTrackMetric - AnnotationCount = 3", lines[1]);

            // A start while opted in begins a new log; one while opted out keeps the old one.
            new FileLoggingTelemetry(settings, file);
            // The new opted-in instance deleted the existing log.
            Assert.Empty(file.Text);
            // Stands for a log kept from an earlier start.
            file.AppendAllText(log.Key, "old");
            settings.Set(Setting.TelemetryOptIn, false);
            new FileLoggingTelemetry(settings, file);
            // The first instance, still alive, now sees the opt-out and writes nothing. The file
            // keeps "old", which shows that neither the start nor the tracking touched it.
            telemetry.TrackEvent(TelemetryEvent.DesktopLaunch);
            Assert.Equal("old", file.Text[log.Key]);
        }

        [Fact]
        public void LoggerWritesTheCategoriesOfItsMaskToTheConfiguredFile()
        {
            var settings = new MemorySettings();
            // The log's folder does not exist yet: the logger makes it.
            var dir = Path.Combine(Path.GetTempPath(), "start-log-" + Guid.NewGuid());
            var path = Path.Combine(dir, "capture.log");
            settings.Set(Setting.LogFilePath, path);
            // The mask holds only Error, so an Information message is dropped.
            settings.Set(Setting.LogCategories, LogCategory.Error);
            // The real FileWrapper is used, so the lines land on disk in the temp folder.
            var logger = new FileLogger(settings, new FileWrapper());
            try
            {
                logger.Log(LogCategory.Information, "not kept");
                // A message given without a category is written as Error, as the first line shows.
                logger.Log("kept");
                settings.Set(Setting.LogCategories, LogCategory.All);
                logger.Log(LogCategory.Information, "also kept");

                string[] lines = File.ReadAllLines(path);
                // Two lines: "not kept" was filtered out before the mask was widened to All.
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("\t(Error):\tkept", lines[0]);
                Assert.EndsWith("\t(Information):\talso kept", lines[1]);
            }
            finally
            {
                // Removes the folder the logger made, together with the log inside it.
                Directory.Delete(dir, true);
            }
        }
    }
}
