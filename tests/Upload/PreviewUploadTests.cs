using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LiteRecorderCommon.Upload;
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
        [Theory]
        [InlineData(UploadStatus.Failed)]
        [InlineData(UploadStatus.Canceled)]
        public async Task An_upload_that_did_not_succeed_keeps_the_recording_and_reopens_the_preview(UploadStatus status)
        {
            var path = Path.GetTempFileName();
            try
            {
                var previews = new Queue<PreviewResult>(new[] { PreviewResult.Upload, PreviewResult.DeferUpload });
                var uploads = new List<UploadStatus> { status };
                var controller = new VideoPreviewController(() => new Preview(previews), () => new Upload(uploads), new FileWrapper());

                var result = await controller.ShowVideoPreviewAsync(path);

                Assert.Equal(PreviewResult.DeferUpload, result);
                Assert.Empty(previews);
                Assert.True(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task A_successful_upload_removes_the_recording()
        {
            var path = Path.GetTempFileName();
            var previews = new Queue<PreviewResult>(new[] { PreviewResult.Upload });
            var controller = new VideoPreviewController(() => new Preview(previews),
                () => new Upload(new List<UploadStatus> { UploadStatus.Succeeded }), new FileWrapper());

            Assert.Equal(PreviewResult.Upload, await controller.ShowVideoPreviewAsync(path));
            Assert.False(File.Exists(path));
        }

        sealed class Preview : IRecordingPreviewState
        {
            readonly Queue<PreviewResult> _results;
            public Preview(Queue<PreviewResult> results) { _results = results; }
            public Task<PreviewResult> ShowPreviewAsync(IVideoCapture media, RecordingPreviewOptions options) => Task.FromResult(_results.Dequeue());
        }

        sealed class Upload : IUploadingState
        {
            readonly List<UploadStatus> _results;
            public Upload(List<UploadStatus> results) { _results = results; }
            public Task<UploadResultInfo> DoUploadAsync(ICapture media, UploadCompleteButtons completeButtons)
            {
                var status = _results[0];
                _results.RemoveAt(0);
                return Task.FromResult(new UploadResultInfo { Status = status });
            }
        }
    }
}
