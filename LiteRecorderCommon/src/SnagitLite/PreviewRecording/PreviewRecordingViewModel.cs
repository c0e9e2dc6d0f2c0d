using System.Windows.Input;

using WPFCommonViewModel.ViewModel;

namespace SnagitLite.PreviewRecording
{
    /// <summary>
    /// Bindable state for the recording preview. Commands and the file path are null until
    /// something assigns them.
    /// </summary>
    public class PreviewRecordingViewModel : ViewModelBase
    {
        private ICommand _playbackErrorCommand;
        private string _videoFilePath;
        private double _originalHeight;
        private double _originalWidth;
        private ICommand _uploadCommand;
        private ICommand _deleteCommand;
        private ICommand _uploadLaterCommand;

        /// <summary>
        /// Command to perform when playback error occurs
        /// </summary>
        public ICommand PlaybackErrorCommand
        {
            get { return _playbackErrorCommand; }
            set { SetProperty(ref _playbackErrorCommand, value, nameof(PlaybackErrorCommand)); }
        }

        /// <summary>
        /// Full file path location of the source video
        /// </summary>
        public string VideoFilePath
        {
            get { return _videoFilePath; }
            set { SetProperty(ref _videoFilePath, value, nameof(VideoFilePath)); }
        }

        /// <summary>
        /// The unscaled physical height of the source video
        /// </summary>
        public double OriginalHeight
        {
            // Both dimensions stay 0 until set, so a width-to-height ratio is undefined before the
            // size is known.
            get { return _originalHeight; }
            set { SetProperty(ref _originalHeight, value, nameof(OriginalHeight)); }
        }

        /// <summary>
        /// The unscaled physical width of the source video
        /// </summary>
        public double OriginalWidth
        {
            get { return _originalWidth; }
            set { SetProperty(ref _originalWidth, value, nameof(OriginalWidth)); }
        }

        /// <summary>
        /// Command to upload the recording
        /// </summary>
        public ICommand UploadCommand
        {
            get { return _uploadCommand; }
            // The setter only stores the command. Nothing in this class runs it or checks whether
            // it can run.
            set { SetProperty(ref _uploadCommand, value, nameof(UploadCommand)); }
        }

        /// <summary>
        /// Command to delete the recording
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            set { SetProperty(ref _deleteCommand, value, nameof(DeleteCommand)); }
        }

        /// <summary>
        /// Command to keep the recording for a later upload
        /// </summary>
        public ICommand UploadLaterCommand
        {
            get { return _uploadLaterCommand; }
            set { SetProperty(ref _uploadLaterCommand, value, nameof(UploadLaterCommand)); }
        }
    }
}
