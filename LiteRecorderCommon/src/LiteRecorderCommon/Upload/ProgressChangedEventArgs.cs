/*
 * Carries a single progress value to handlers of an uploader's ProgressChanged event.
 */
using System;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// Upload progress in percent.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(int progress)
        {
            // Stored as given, with no clamping to the 0 to 100 range.
            Progress = progress;
        }

        public int Progress { get; }
    }
}
