using System;
using System.Windows;
using System.Windows.Media.Imaging;
using SystemInformation = System.Windows.Forms.SystemInformation;

namespace LiteRecorderCommon.ImageCapturing
{
    /// <summary>
    /// Cuts the selection out of the bitmap of the whole desktop. The bitmap's first pixel is the
    /// top-left corner of the virtual screen, which has negative coordinates when a monitor lies
    /// left of or above the primary one.
    /// </summary>
    public class DesktopCapturer : IDesktopCapturer
    {
        /// <exception cref="ArgumentException">The selection is empty or reaches outside the desktop.</exception>
        public BitmapSource Capture(BitmapSource screenBitmap, Rect selectionPixels)
        {
            System.Drawing.Point origin = SystemInformation.VirtualScreen.Location;
            var region = new Int32Rect(
                (int)Math.Round(selectionPixels.X) - origin.X,
                (int)Math.Round(selectionPixels.Y) - origin.Y,
                (int)Math.Round(selectionPixels.Width),
                (int)Math.Round(selectionPixels.Height));

            if (region.Width <= 0 || region.Height <= 0 || region.X < 0 || region.Y < 0 ||
                region.X + region.Width > screenBitmap.PixelWidth || region.Y + region.Height > screenBitmap.PixelHeight)
            {
                throw new ArgumentException("The selection lies outside the desktop.", nameof(selectionPixels));
            }

            var image = new CroppedBitmap(screenBitmap, region);
            image.Freeze();
            return image;
        }
    }
}
