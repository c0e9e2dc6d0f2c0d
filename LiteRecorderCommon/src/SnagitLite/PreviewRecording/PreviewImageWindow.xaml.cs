namespace SnagitLite.PreviewRecording
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using TechSmith.Win32;

    public partial class PreviewImageWindow : Window, IPreviewImageWindow
    {
        /// <summary>
        /// Creates a PreviewImageWindow.
        /// </summary>
        public PreviewImageWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hands the window's DPI scale to the view model, so the annotation control shows the
        /// capture pixel for pixel at actual size. The data context is set before Show; the app is
        /// system-DPI aware, so the scale does not change while the window is open.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (DataContext is PreviewImageViewModel viewModel)
            {
                viewModel.DpiScale = VisualTreeHelper.GetDpi(this).DpiScaleX;
            }
        }

        /// <summary>
        /// Gets this instance of PreviewImageWindow as a <see cref="System.Windows.Window"/> type.
        /// </summary>
        /// <returns>This instance of the window as a <see cref="System.Windows.Window"/> type.</returns>
        public System.Windows.Window GetWindow()
        {
            // Callers that hold only the interface use this to reach members of Window.
            return this;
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
        /// Shows the window.
        /// </summary>
        void IPreviewImageWindow.Show()
        {
            Show();
        }

        /// <summary>
        /// Hides the window.
        /// </summary>
        void IPreviewImageWindow.Hide()
        {
            // Hiding keeps the window alive so it can be shown again; after Close it cannot be
            // shown again.
            Hide();
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        void IPreviewImageWindow.Close()
        {
            Close();
        }

        /// <summary>
        /// The data context that this window uses.
        /// </summary>
        object IPreviewImageWindow.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Fires when the window receives a close event
        /// </summary>
        event EventHandler IPreviewImageWindow.Closed
        {
            // Handlers attached through the interface go on the Window event itself, so removing
            // one needs the same delegate instance.
            add { this.Closed += value; }
            remove { this.Closed -= value; }
        }

        /// <summary>
        /// Fires while the window is being closed (Showing a confirmation dialog if desired)
        /// </summary>
        event CancelEventHandler IPreviewImageWindow.Closing
        {
            add { this.Closing += value; }
            remove { this.Closing -= value; }
        }

        /// <summary>
        /// Gets the current image from the preview window.
        /// </summary>
        /// <returns>The current image from the window.</returns>
        public BitmapSource RenderedImage
        {
            // Every read calls RenderImage again instead of returning a stored bitmap.
            get { return AnnotationControl.RenderImage(); }
        }
    }
}
