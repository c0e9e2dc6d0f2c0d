using System.Collections.Generic;
using System.Threading.Tasks;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.VideoRecorder;

namespace LiteRecorder.Tests
{
    /// <summary>The video preview (a WPF window): each showing gives the next answer queued.</summary>
    class FakePreview : IRecordingPreviewState
    {
        public readonly Queue<PreviewResult> Answers = new Queue<PreviewResult>();
        public Task<PreviewResult> ShowPreviewAsync(IVideoCapture media, RecordingPreviewOptions options) => Task.FromResult(Answers.Dequeue());
    }

    /// <summary>The upload state (it shows WPF windows): it ends with the status given.</summary>
    class FakeUpload : IUploadingState
    {
        public UploadStatus Status;
        public int Calls;
        public string Uploaded;

        public Task<UploadResultInfo> DoUploadAsync(ICapture media, UploadCompleteButtons completeButtons)
        {
            Calls++;
            Uploaded = media.FilePath;
            return Task.FromResult(new UploadResultInfo { Status = Status });
        }
    }
}
