/*
 * Holds an upload's status and whether the preview should be shown again.
 */
namespace LiteRecorderCommon.VideoRecorder
{
    public class UploadResultInfo
    {
        public UploadStatus Status { get; set; }
        public bool ReshowPreview { get; set; }
    }
}
