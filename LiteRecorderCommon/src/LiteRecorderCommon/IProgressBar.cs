using System;
using System.Collections.Generic;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Progress window for a long action such as an upload; it ends in either SetFinished or
    /// SetFailed.
    /// </summary>
    public interface IProgressBar
    {
        /// <summary>
        /// This event is fired when the user cancels the upload.
        /// </summary>
        event EventHandler Cancelled;

        /// <summary>
        /// Fires when the property view is finished with an action such as uploading a file or saving to disk.
        /// </summary>
        event EventHandler<StyledProgressBarFinishedEventArgs> Finished;

        /// <summary>
        /// Opens the window with a title and a running message.
        /// </summary>
        void Show(string title, string progressMessage);

        void BringToFront();

        /// <summary>
        /// Returns the window to its starting state so it can be used again.
        /// </summary>
        void Reset();

        /// <summary>
        /// Progress value shown on the bar.
        /// </summary>
        void SetProgress(int progress);

        void SetFinished(string finishedMessage, string buttonText);

        void SetFailed(string errorTitle, string errorMessage);

        /// <summary>
        /// Failure state with custom buttons in place of the default ones.
        /// </summary>
        void SetFailed(string title, string message, IEnumerable<MessageBoxButtonViewModel> buttons);

        void SetTitle(string newTitle);

        void SetMessage(string newMessage);

        /// <summary>
        /// When false, the user cannot cancel and Cancelled is not expected to fire.
        /// </summary>
        bool CanCancel { get; set; }

        /// <summary>
        /// Closes the Window.
        /// </summary>
        void Close();
    }
}
