using System.Windows;
using System.Windows.Media.Imaging;

namespace LiteRecorderCommon.ImageCapturing
{
    /// <summary>
    /// Combines a selected region of an already captured full screen image into a new image.
    /// Enables sharing logic that is common to the ScreenCapturer and the AreaSelectionTool
    /// so we don't need to capture the screen a second time when user does a press, drag, release
    /// but we do need to handle multiple monitors with different DPI.
    /// </summary>
    public interface  IDesktopCapturer
    {
        /// <summary>
        /// Combines a selected region of an already captured full screen image into a new image.
        /// </summary>
        /// <param name="screenBitmap">The bitmap of the entire multi-screen desktop.</param>
        /// <param name="selectionPixels">The region of the desktop that should be captured, in device space.</param>
        BitmapSource Capture(BitmapSource screenBitmap, Rect selectionPixels);
    }
}
