/*
 * Describes how a recording session ended. It carries the stop reason, output path, error and
 * usage statistics. The constructor adjusts the given reason so that it matches the path and
 * error.
 */
using System;
using LiteRecorderInterfaces;

namespace LiteRecorderCommon.VideoRecorder
{
    public class RecordingResult
    {
        private StopReason _stopReason;

        public RecordingResult(StopReason reason, string path = null, VideoRecorderError error = VideoRecorderError.None)
        {
            _stopReason = reason;
            Error = error;
            FilePath = path;

            // Any error overrides the reason: Complete with a path plus OutOfMemory becomes
            // FatalError.
            if (error != VideoRecorderError.None)
            {
                _stopReason = StopReason.FatalError;
            }

            // Complete with a null or empty path becomes Cancelled, because no file was produced.
            if(_stopReason == StopReason.Complete && String.IsNullOrEmpty(path))
            {
                _stopReason= StopReason.Cancelled;
            }
        }

        public StopReason ReasonStopped => _stopReason;

        /// <summary>
        /// Write-only. Setting true changes the reason to SystemSuspended only when a file path
        /// exists and there is no error. Setting false changes nothing.
        /// </summary>
        public bool StoppedBySleep
        {
            set
            {
                if (value && !String.IsNullOrEmpty(FilePath) && Error == VideoRecorderError.None)
                {
                    _stopReason = StopReason.SystemSuspended;
                }
            }
        }

        public string FilePath { get; }
        public VideoRecorderError Error { get; }
        public bool MicrophoneUsed { get; set; }
        public bool CameraUsed { get; set; }
        public bool RecordedPip { get; set; }
        public int PauseCount { get; set; }
        public TimeSpan Duration { get; set; }
        public bool DurationLimitExceeded { get; set; }

        public enum StopReason
        {
            Complete,
            Restarting,
            Cancelled,
            FatalError,
            SystemSuspended,
        }
    }
}
