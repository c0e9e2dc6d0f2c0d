/*
 * Answers the precapture choice step with a fixed result: it never prompts the user and always
 * completes with the video choice.
 */
namespace LiteRecorderCommon.VideoRecorder
{
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    using RecorderUI;

    /// <summary>
    /// Dummy choice that always selects video.
    /// </summary>
    public class PrecaptureVideoChooser : IPrecaptureChoiceState
    {
        public bool CanComeBackOnRedo()
        {
            return false;
        }

        public Task<ChoiceResult> GetCaptureChoice(
            RecorderSettings settings,
            IRecordingWindow recordingWindow,
            IHudWindow hudWindow,
            BitmapSource desktopImage)
        {
            // The returned task is already complete, so callers that await it go on without
            // waiting, and all four arguments are ignored.
            return Task.FromResult(ChoiceResult.Video);
        }
    }
}
