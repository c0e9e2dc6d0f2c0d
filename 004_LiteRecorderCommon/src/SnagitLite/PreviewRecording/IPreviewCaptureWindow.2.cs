using System;
using System.ComponentModel;
using System.Windows;

namespace SnagitLite.PreviewRecording
{
    public interface IPreviewCaptureWindow
    {
        Window GetWindow();
        void BringToFront();
        void Show();
        void Hide();
        void Close();
        void DestroyPreview();

        object DataContext { get; set; } 
        event EventHandler Closed;
        /// <summary>
        /// Closing handlers may set Cancel to true on the event arguments to keep the window open.
        /// </summary>
        event CancelEventHandler Closing;
        event EventHandler ContentRendered;
    }
}
