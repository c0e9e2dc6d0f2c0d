namespace SnagitLite.PreviewRecording
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using SnagitLite.Utilities;
    using TechSmith.Win32;
    using VideoPlayerControls;
    using System.Windows.Interop;

    public partial class PreviewRecordingWindow : Window, IPreviewCaptureWindow
    {
        #region Constructors and destructor

        /// <summary>
        /// Creates a <see cref="PreviewRecordingWindow"/>.
        /// </summary>
        public PreviewRecordingWindow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Window helpers
        /// <summary>
        /// Gets this instance of <see cref="PreviewRecordingWindow"/> as a <see cref="System.Windows.Window"/> type.
        /// </summary>
        /// <returns>This instance of the window as a <see cref="System.Windows.Window"/> type.</returns>
        public Window GetWindow()
        {
            // Callers that hold only the interface use this to reach members of Window.
            return this;
        }

        /// <summary>
        /// Destroy preview control inside.
        /// </summary>
        public void DestroyPreview()
        {
            // Forwards to the player control; this window keeps no preview state of its own.
            this.Player.DestroyPreview();
        }

        /// <summary>
        /// Brings the window to the foreground
        /// </summary>
        public void BringToFront()
        {
            // Setting Topmost to true lifts the window above others. Setting it back to false
            // keeps it from staying pinned on top.
            this.Activate();
            this.Topmost = true;
            this.Topmost = false;
            this.Focus();
        }

        /// <summary>
        /// Hands a player error to the view model's PlaybackErrorCommand.
        /// </summary>
        private void OnVideoPlayerError(object sender, VideoPlayerInterfaces.VideoPlayerErrorEventArgs e)
        {
            (DataContext as PreviewRecordingViewModel)?.PlaybackErrorCommand?.Execute(e);
        }
        #endregion

        #region Implementation of IPreviewCaptureWindow
        /// <summary>
        /// Shows the window.
        /// </summary>
        void IPreviewCaptureWindow.Show()
        {
            Show();
        }

        /// <summary>
        /// Hides the window.
        /// </summary>
        void IPreviewCaptureWindow.Hide()
        {
            // Hiding keeps the window and its player alive for a later Show; Close ends it.
            Hide();
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        void IPreviewCaptureWindow.Close()
        {
            // After Close, Show throws InvalidOperationException, so a new window is needed to
            // preview again.
            Close();
        }

        /// <summary>
        /// The data context that this window uses.
        /// </summary>
        object IPreviewCaptureWindow.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Fires when the window is closed.
        /// </summary>
        event EventHandler IPreviewCaptureWindow.Closed
        {
            // Handlers attached through the interface go on the Window event itself, so removing
            // one needs the same delegate instance.
            add { this.Closed += value; }
            remove { this.Closed -= value; }
        }

        /// <summary>
        /// Fires while the window is being closed.
        /// </summary>
        event CancelEventHandler IPreviewCaptureWindow.Closing
        {
            // A Closing handler can set Cancel on its CancelEventArgs to keep the window open.
            add { this.Closing += value; }
            remove { this.Closing -= value; }
        }
        #endregion
    }
}
