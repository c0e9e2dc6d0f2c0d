/*
 * Appends timestamped lines to a log file, keeping only messages whose category is enabled in
 * settings. Each accepted message is queued and the whole queue is flushed at once. Before each
 * flush, the default log under local application data is replaced if it was created on an earlier
 * day. The target is the LogFilePath setting, or that default when the setting is empty. File
 * errors while rotating or writing are caught and dropped.
 */
using LiteRecorderInterfaces;
using SnagitLite.Settings;
using SnagitLite.Utilities;
using System.Collections.Generic;
using System;

namespace LiteRecorderCommon.Logging
{
    public class FileLogger : ILogger
    {
        public string TempLogPath => Environment.GetFolderPath(
                                        Environment.SpecialFolder.LocalApplicationData)
                                            + "\\ObsaDex\\Logs\\capture.log";

        private readonly List<string> _pendingLines = new List<string>();
        private ISettings _settings;
        private IFile _file;

        public FileLogger(ISettings settings, IFile file)
        {
            _settings = settings;
            _file = file;
        }

        public void Log(string message)
        {
            // A message without a category is logged as Error.
            Log(LogCategory.Error, message);
        }

        public void Log(LogCategory category, string message)
        {
            var categories = _settings.Get<LogCategory>(Setting.LogCategories);
            // HasFlag passes only when every bit of category is set in the configured flags.
            if (categories.HasFlag(category))
            {
                // Each line is month/day/year with 24-hour time and milliseconds, a tab, the
                // category in parentheses, a colon and a tab, then the message and a newline.
                _pendingLines.Add($"{DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff")}\t" +
                    $"({category}):\t{message}{Environment.NewLine}");
                FlushPendingLines();
            }
        }

        private void FlushPendingLines()
        {
            DeleteOldTempLogs();
            var filePath = _settings.Get<string>(Setting.LogFilePath);
            filePath = string.IsNullOrEmpty(filePath) ? TempLogPath : filePath;

            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    // If an append throws, the lines not yet written stay queued and are tried again
                    // with the next message.
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
                    // Lines go out oldest first, and each is removed only after its own append
                    // succeeds.
                    while (_pendingLines.Count > 0)
                    {
                        _file.AppendAllText(filePath, _pendingLines[0]);
                        _pendingLines.RemoveAt(0);
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
            
        /// <summary>
        /// Only the default log is rotated, never a path set in LogFilePath.
        /// </summary>
        private void DeleteOldTempLogs()
        {
            if (_file.Exists(TempLogPath))
            {
                // Compares calendar dates only, so a log created late yesterday is replaced by the
                // first message today.
                if (_file.GetCreationTime(TempLogPath).Date != DateTime.Now.Date)
                {
                    try
                    {
                        _file.Delete(TempLogPath);
                        _file.AppendAllText(TempLogPath, string.Empty);
                        // The creation time is set explicitly so the next date check reads today's
                        // date for the recreated file.
                        _file.SetCreationTime(TempLogPath, DateTime.Now);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
        }
    }
}
