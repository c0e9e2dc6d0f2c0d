using System.Collections.Generic;
using System.Windows;
using LiteRecorderRes;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// Says that the upload is done, with its link, in the app's message box. Continue (Continue
    /// editing with ReturnOrDiscard, or OK) answers true: the caller shows its preview again.
    /// Close preview, offered with ReturnOrDiscard, answers false. Closing the window counts as
    /// Continue, as closing the "finished" message box counts as Continue editing.
    /// </summary>
    public class UploadCompleteDialog : IUploadCompleteDialog
    {
        private readonly IMessageBox _messageBox;

        public UploadCompleteDialog(IMessageBox messageBox)
        {
            _messageBox = messageBox;
        }

        public bool ShowDialog(bool copyLinkSucceeded, string contentUrl)
        {
            return ShowDialog(copyLinkSucceeded, contentUrl, UploadCompleteButtons.Continue);
        }

        public bool ShowDialog(bool copyLinkSucceeded, string contentUrl, UploadCompleteButtons buttons)
        {
            string message = (copyLinkSucceeded ? "The link is copied to the clipboard:" : "Your upload is ready:") + "\n" + contentUrl;
            if (buttons == UploadCompleteButtons.ReturnOrDiscard)
            {
                return _messageBox.ShowModal(null, Resources.FinishedUploadingTitle, message, MessageBoxButton.YesNo,
                    new Dictionary<MessageBoxResult, string>
                    {
                        { MessageBoxResult.Yes, Resources.ContinueEditing },
                        { MessageBoxResult.No, Resources.ClosePreview }
                    }) != MessageBoxResult.No;
            }

            _messageBox.ShowModal(null, Resources.FinishedUploadingTitle, message, MessageBoxButton.OK,
                buttons == UploadCompleteButtons.OK ? null : new Dictionary<MessageBoxResult, string> { { MessageBoxResult.OK, "Continue" } });
            return true;
        }
    }
}
