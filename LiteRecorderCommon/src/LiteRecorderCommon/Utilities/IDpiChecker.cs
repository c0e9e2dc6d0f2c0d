using MonitorAware.Models;
using System.Windows;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Interface to check the DPI values of the screens.
    /// </summary>
    public interface IDpiChecker
    {
        /// <summary>
        /// Full: Scales the X, Y, W, and H to their UI pixel coordinates.
        /// Simple: Calculates the UI coordinates for the Top Left point and Bottom Right points.
        /// </summary>
        /// <param name="src">The start point for the calculation.</param>
        /// <returns>A Rect of the scaled screen position.</returns>
        Rect ScaleUIPointToPixelTransformBounds(Rect src);

        /// <summary>
        /// Get the system's DPI settings.
        /// </summary>
        /// <returns>A Dpi representing the system's DPI setting.</returns>
        Dpi GetSystemDpi();

        /// <summary>
        /// Get the DPI settings for the screen that overlaps the given rect the most.
        /// </summary>
        Dpi GetDpiFromRect(Rect r);
    }
}
