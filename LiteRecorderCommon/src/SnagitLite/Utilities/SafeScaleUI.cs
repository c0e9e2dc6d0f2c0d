/*
 * Converts a rectangle from points to pixels through ScaleUI, then rounds its position and size to
 * whole numbers.
 */
using System;
using System.Windows;
using System.Windows.Shell;

using ObsaDex.Win32;

namespace SnagitLite.Utilities
{
    internal static class SafeScaleUI
    {
        public static void ConvertPointsToPixels(ref Rect rect)
        {
            ScaleUI.ConvertPointsToPixels(ref rect);
            // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4; edges and
            // sizes are rounded separately.
            rect = new Rect(Math.Round(rect.Left), Math.Round(rect.Top), Math.Round(rect.Width), Math.Round(rect.Height));
        }
    }
}
