/*
 * Checks VideoPreviewController when the upload it starts fails. The preview is shown again, its
 * next answer becomes the result, and the recording is left on disk.
 */
using System.IO;
using System.Threading.Tasks;
using LiteRecorderCommon.VideoRecorder;
using SnagitLite.Utilities;
using Xunit;

namespace LiteRecorder.Tests.Upload
{
    /// <summary>
    /// The video preview controller after the upload state ends (UploadingState itself shows WPF
    /// windows, so its results are given here).
    /// </summary>
    public class PreviewUploadTests
    {
        [Fact]
        public async Task An_upload_that_did_not_succeed_keeps_the_recording_and_reopens_the_preview()
        {
            // GetTempFileName creates an empty file, which the finally block removes whatever the
            // outcome.
            var path = Path.GetTempFileName();
            try
            {
                var preview = new FakePreview();
                // The first showing asks to upload; the second showing, after the failure, defers.
                preview.Answers.Enqueue(PreviewResult.Upload);
                preview.Answers.Enqueue(PreviewResult.DeferUpload);
                var controller = new VideoPreviewController(() => preview, () => new FakeUpload { Status = UploadStatus.Failed }, new FileWrapper());

                var result = await controller.ShowVideoPreviewAsync(path);

                Assert.Equal(PreviewResult.DeferUpload, result);
                // An empty queue shows that the preview was shown exactly twice.
                Assert.Empty(preview.Answers);
                Assert.True(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
