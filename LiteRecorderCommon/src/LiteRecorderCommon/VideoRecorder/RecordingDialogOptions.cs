namespace LiteRecorderCommon.VideoRecorder
{
    /// <summary>
    /// Data passed to the recording dialog.
    /// </summary>  
    public class RecordingDialogOptions
    {
        /// <summary>
        /// Texts shown by the recording dialog; none are checked for null here.
        /// </summary>
        public string Title { get; set; }
        public string Message { get; set; }
        public string ConfirmText { get; set; }
    };
}
