/*
 * Declares what a recording preview binds to: the video path, its unscaled size, and commands for
 * playback errors, uploading, later upload and deletion.
 */
using System.Windows.Input;

namespace SnagitLite.PreviewRecording
{
    public interface IPreviewRecordingViewModel
    {
        ICommand PlaybackErrorCommand { get; set; }
        string VideoFilePath { get; set; }
        double OriginalHeight { get; set; }
        double OriginalWidth { get; set; }
        ICommand UploadCommand { get; set; }
        ICommand UploadLaterCommand { get; set; }
        ICommand DeleteCommand { get; set; }
    }
}
