using System;
using System.ComponentModel;
using System.Windows;

namespace SnagitLite.PreviewRecording
{
    /// <summary>
    /// Represents the recording window
    /// </summary>
    public interface IPreviewCaptureWindow
    {
        Window GetWindow();
        void BringToFront();

        /// <summary>
        /// Shows the window.
        /// </summary>
        void Show();

        /// <summary>
        /// Hides the window.
        /// </summary>
        void Hide();

        /// <summary>
        /// Closes the window
        /// </summary>
        void Close();
        void DestroyPreview();

        /// <summary>
        /// Data-binding interface for the datacontext of the IPreviewCaptureWindow
        /// </summary>
        object DataContext { get; set; } 

        /// <summary>
        /// Event that gets fired when the window is closed.
        /// </summary>
        event EventHandler Closed;
        /// <summary>
        /// Closing handlers may set Cancel to true on the event arguments to keep the window open.
        /// </summary>
        event CancelEventHandler Closing;
        event EventHandler ContentRendered;
    }
}
