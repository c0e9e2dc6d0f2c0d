// Stand-in for the outside library TechSmith.Win32: user32 calls and the point/pixel transforms of
// ScaleUI at the system DPI.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using MonitorAware.Models;

namespace TechSmith.Win32
{
    public static class User32
    {
        /// <summary>The active window of this thread, or IntPtr.Zero.</summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();
    }
}

namespace TechSmith.Win32.ScaleUI
{
    /// <summary>WPF points to screen pixels.</summary>
    public static class PointToPixelTransform
    {
        public static Rect TransformBounds(Rect points)
        {
            var dpi = DpiChecker.GetSystemDpi();
            return Scale(points, dpi.X / 96.0, dpi.Y / 96.0);
        }

        internal static Rect Scale(Rect rect, double sx, double sy)
        {
            if (rect.IsEmpty)
                return rect;
            return new Rect(rect.X * sx, rect.Y * sy, rect.Width * sx, rect.Height * sy);
        }
    }

    /// <summary>Screen pixels to WPF points.</summary>
    public static class PixelToPointTransform
    {
        public static Rect TransformBounds(Rect pixels)
        {
            var dpi = DpiChecker.GetSystemDpi();
            return PointToPixelTransform.Scale(pixels, 96.0 / dpi.X, 96.0 / dpi.Y);
        }
    }
}
