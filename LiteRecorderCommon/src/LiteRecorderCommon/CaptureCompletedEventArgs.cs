/*
 * Carries a capture's outcome to CaptureCompleted listeners; Canceled also covers declined prompts
 * and failed captures.
 */
using LiteRecorderCommon.VideoRecorder;
using System;

namespace LiteRecorderCommon
{
    public class CaptureCompletedEventArgs : EventArgs
    {
        public CaptureCompletedEventArgs(CaptureResult result)
        {
            Result = result;
        }

        public CaptureResult Result { get; }
    }
}
