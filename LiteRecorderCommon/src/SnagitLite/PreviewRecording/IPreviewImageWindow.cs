/*
 * Abstracts a WPF preview window: callers show, hide, close or bring it to front, bind a
 * DataContext, read RenderedImage as a BitmapSource, and subscribe to closing, closed and
 * content-rendered events.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SnagitLite.PreviewRecording
{
    public interface IPreviewImageWindow
    {
        Window GetWindow();
        void BringToFront();
        void Show();
        void Hide();
        void Close();

        object DataContext { get; set; }
        BitmapSource RenderedImage { get; }
        event EventHandler Closed;
        /// <summary>
        /// Closing passes a CancelEventArgs, whose Cancel flag lets a handler ask for the close to
        /// be stopped.
        /// </summary>
        event CancelEventHandler Closing;
        event EventHandler ContentRendered;
    }
}
