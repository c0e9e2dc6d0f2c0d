namespace LiteRecorderCommon.VideoRecorder
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using SnagitLite.Utilities;
    using LiteRecorderCommon.Upload;
    using LiteRecorderCommon.Utilities;

    /// <summary>
    /// Shows a still capture in a preview and acts on the user's choice: keep for later, discard,
    /// or upload.
    /// </summary>
    public class ImagePreviewController : IImagePreviewController
    {
        private readonly CreateImagePreview _createImagePreview;
        private readonly Func<IUploadingState> _createUploadingState;
        private IUploadingState _uploadState;
        private readonly IPngEncoder _encoder;
        private readonly IFile _file;

        public ImagePreviewController(CreateImagePreview createImagePreview, Func<IUploadingState> uploadingState, IPngEncoder encoder, SnagitLite.Utilities.IFile file)
        {
            _createImagePreview = createImagePreview;
            _createUploadingState = uploadingState;
            _encoder = encoder;
            _file = file;
        }

        public Task<PreviewResult> ShowImagePreviewAsync(IImageCapture capture)
        {
            // Made with the preview, so both talk to the uploader of the same upload mode.
            _uploadState = _createUploadingState();
            return ShowImagePreviewAsync(capture, _createImagePreview());
        }

        /// <summary>
        /// The same preview window is reused when the upload flow asks to go back, so the user
        /// returns to the same window instead of a new one.
        /// </summary>
        private async Task<PreviewResult> ShowImagePreviewAsync(IImageCapture capture, IImagePreviewState previewState)
        {
            var previewResult = await previewState.ShowPreviewAsync(capture);

            switch (previewResult)
            {
                case PreviewResult.DeferUpload:
                    {
                        // Deferring writes the image to its archive path so it can be reopened and
                        // uploaded later.
                        _encoder.SaveAs(capture.Image, capture.FilePath);
                        previewState.CloseWindow();
                        return previewResult;
                    }
                case PreviewResult.Cancel:
                    {
                        try
                        {
                            // Discarding removes the archived file; an IOException is swallowed so
                            // closing the preview still happens.
                            _file.Delete(capture.FilePath);
                        }
                        catch (IOException)
                        {
                        }

                        previewState.CloseWindow();
                        return previewResult;
                    }
            }

            // upload
            // The annotated image goes to its archive path first, so the file that Upload later
            // keeps, or Save As copies, after a failed upload holds the annotations.
            _encoder.SaveAs(capture.Image, capture.FilePath);
            var uploadResult = await _uploadState.DoUploadAsync(capture, UploadCompleteButtons.ReturnOrDiscard);

            // Reported as a deferral so the caller queues it, and the file is kept on disk.
            if (uploadResult.Status == UploadStatus.UploadLater)
            {
                previewState.CloseWindow();
                return PreviewResult.DeferUpload;
            }

            // A finished upload that needs no re-preview removes the local file; a cancel, a
            // failure or a reshow request falls through to show the preview again.
            if (uploadResult.Status == UploadStatus.Succeeded && !uploadResult.ReshowPreview)
            {
                try
                {
                    _file.Delete(capture.FilePath);
                }
                catch (IOException)
                {
                }

                previewState.CloseWindow();
                return PreviewResult.Upload;
            }

            // Recursion repeats until the user defers, discards or finishes an upload.
            return await ShowImagePreviewAsync(capture, previewState);
        }
    }
}
