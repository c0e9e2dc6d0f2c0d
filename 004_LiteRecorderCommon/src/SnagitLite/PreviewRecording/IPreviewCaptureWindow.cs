namespace SnagitLite.PreviewRecording
{
    using System;

    /// <summary>
    /// Represents the recording window
    /// </summary>
    public interface IPreviewCaptureWindow
    {

        /// <summary>
        /// Shows the window.
        /// </summary>
        void Show();

        /// <summary>
        /// Hides the window.
        /// </summary>
        void Hide();

        /// <summary>
        /// Data-binding interface for the datacontext of the IPreviewCaptureWindow
        /// </summary>
        object DataContext { get; set; }

        /// <summary>
        /// Event that gets fired when the window is closed.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Event that gets fired when the window is being closed.
        /// </summary>
        event System.ComponentModel.CancelEventHandler Closing;

        /// <summary>
        /// Closes the window
        /// </summary>
        void Close();
    }
}
