/*
 * Maps a recorder error code to a title and message taken from Resources, for display to the user.
 * It returns false only for None, which is how ErrorHelper knows to show nothing.
 */
using LiteRecorderInterfaces;
using LiteRecorderRes;

namespace LiteRecorderCommon.VideoRecorder
{
    internal class VideoErrorTranslator
    {
        public static bool GetErrorStrings(VideoRecorderError error, out string title, out string message)
        {
            // Defaults to reporting an error with the generic title and an empty message; the
            // cases below replace these as needed.
            bool hasError = true;
            message = string.Empty;
            title = Resources.RecordingFailedGenericTitle;

            switch (error)
            {
                // Only this case, the file and resource allocation cases, and the invalid file
                // location case change the title. All others keep the generic title.
                case VideoRecorderError.SizeOutOfBounds:
                    message = Resources.RecordingFailedInvalidDimensions;
                    title = Resources.RecordingFailedUnableToStartTitle;
                    break;
                case VideoRecorderError.InvalidState:
                    message = Resources.RecordingFailedInvalidState;
                    break;
                // All three missing-audio variants share one message.
                case VideoRecorderError.NoMicOrAudioSamples:
                case VideoRecorderError.NoMicSamples:
                case VideoRecorderError.NoAudioSamples:
                    message = Resources.MissingAudioSamples;
                    break;
                case VideoRecorderError.NoScreenSamples:
                    message = Resources.MissingScreenSamples;
                    break;
                case VideoRecorderError.NoWebcamSamples:
                    message = Resources.RecordingFailedUnresponsiveStreamWebcam;
                    break;
                case VideoRecorderError.NoSamples:
                    message = Resources.MissingMultipleSamples;
                    break;
                case VideoRecorderError.OutOfMemory:
                    message = Resources.RecordingFailedOutOfMemory;
                    break;
                case VideoRecorderError.CannotCreateVideoFile:
                case VideoRecorderError.ResourceAllocationError:
                    message = Resources.RecordingFailedResourceAllocation;
                    title = Resources.RecordingFailedUnableToStartTitle;
                    break;
                case VideoRecorderError.InvalidFileLocation:
                    message = Resources.RecordingFailedInvalidFileLocation;
                    title = Resources.RecordingFailedInvalidFileLocationTitle;
                    break;
                case VideoRecorderError.DeviceInUse:
                    message = Resources.RecordingFailedDevice;
                    break;
                case VideoRecorderError.ReEncodingFailed:
                    message = Resources.RecordingFailedAudioConversion;
                    break;
                case VideoRecorderError.InvalidAudioFormat:
                    message = Resources.RecordingFailedInvalidAudioFormat;
                    break;
                case VideoRecorderError.SystemAudioNotFound:
                    message = Resources.RecordingFailedSystemAudioFailed;
                    break;
                case VideoRecorderError.RenderingException:
                    message = Resources.RecordingFailedRendering;
                    break;
                case VideoRecorderError.LowDiskSpace:
                    message = Resources.RecordingFailedLowDiskSpace;
                    break;
                // Returns false and leaves the generic title with an empty message, so callers
                // should check the return value before showing anything.
                case VideoRecorderError.None:
                    hasError = false;  //No error found.
                    break;
                
                // Any value not listed gets the unknown-failure message with the generic title and
                // still returns true.
                default:
                    message = Resources.RecordingFailedUnknown;
                    break;
            }
            return hasError;
        }
    }
}
