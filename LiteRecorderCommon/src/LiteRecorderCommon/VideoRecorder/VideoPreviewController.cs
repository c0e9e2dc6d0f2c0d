namespace LiteRecorderCommon.VideoRecorder
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using LiteRecorderCommon.Upload;
    using SnagitLite.Utilities;

    /// <summary>
    /// Shows a recorded video in a preview and, if the user chooses upload, runs the upload flow.
    /// </summary>
    public class VideoPreviewController : IVideoPreviewController
    {
        private readonly CreateVideoPreview _createVideoPreview;
        private readonly Func<IUploadingState> _createUploadingState;
        private readonly IFile _file;

        public VideoPreviewController(CreateVideoPreview createVideoPreview, Func<IUploadingState> uploadingState, IFile file)
        {
            _createVideoPreview = createVideoPreview;
            _createUploadingState = uploadingState;
            _file = file;
        }

        public Task<PreviewResult> ShowVideoPreviewAsync(string filePath)
        {
            var capture = new VideoCapture(filePath, _file);
            return ShowVideoPreviewAsync(capture, RecordingPreviewOptions.Empty);
        }

        /// <summary>
        /// A new preview window is created on each call, including when an upload is cancelled.
        /// </summary>
        public async Task<PreviewResult> ShowVideoPreviewAsync(IVideoCapture video, RecordingPreviewOptions options)
        {
            IRecordingPreviewState previewState = _createVideoPreview.Invoke();
            // Made with the preview, so both talk to the uploader of the same upload mode.
            IUploadingState uploadState = _createUploadingState();
            var previewResult = await previewState.ShowPreviewAsync(video, options);

            // Anything other than Upload is returned unchanged; the file is left in place for the
            // caller.
            if (previewResult != PreviewResult.Upload)
            {
                return previewResult;
            }
            
            var uploadResult = await uploadState.DoUploadAsync(video, UploadCompleteButtons.Continue);

            if (uploadResult.Status == UploadStatus.UploadLater)
            {
                return PreviewResult.DeferUpload;
            }

            if (uploadResult.Status == UploadStatus.Canceled || uploadResult.Status == UploadStatus.Failed)
            {
               // A cancelled or failed upload keeps the file and reopens the preview without the
               // original notification options.
               return await ShowVideoPreviewAsync(video, RecordingPreviewOptions.Empty);
            }

            try
            {
                // The local video is removed only after an upload that succeeded; a failed delete
                // is ignored.
                _file.Delete(video.FilePath);
            }
            catch (IOException)
            {
            }
            
            return PreviewResult.Upload;
        }
    }
}
