namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// Dialog shown once an upload has finished.
    /// </summary>
    public interface IUploadCompleteDialog
    {
        /// <summary>
        /// For when Upload succeeded
        /// </summary>
        /// <param name="copyLinkSucceeded">Should show LinkCopied message if true, else 'your upload is ready' message</param>
        /// <param name="contentUrl">Link to shared content</param>
        bool ShowDialog(bool copyLinkSucceeded, string contentUrl);

        /// <param name="buttons">
        /// Which buttons to display. return value enum reflects the buttons selected here.
        /// </param>
        /// <returns>true if Continue selected, else false if ReturnOrDiscard selected</returns>
        bool ShowDialog(bool copyLinkSucceeded, string contentUrl, UploadCompleteButtons buttons);
    }

    /// <summary>
    /// Chooses which button set ShowDialog offers; the bool result follows that choice.
    /// </summary>
    public enum UploadCompleteButtons { Continue, ReturnOrDiscard, OK }
}
