/*
 * Fixed recording size bounds: 64x64 at least and 3840x2160 at most, plus a 1920x1080 scaled cap,
 * also offered as WPF Size values.
 */
using System.Windows;

namespace SnagitLite.Utilities
{
    internal static class RecordingLimits
    {
        public static int MinWidth => 64;
        public static int MinHeight => 64;
        public static int MaxWidth => 3840;
        public static int MaxHeight => 2160;

        public static int MaxScaledWidth => 1920;
        public static int MaxScaledHeight => 1080;

        /// <summary>
        /// Each Size getter builds a new value from the integer limits on every call.
        /// </summary>
        public static Size MinSize => new Size(MinWidth, MinHeight);
        public static Size MaxSize => new Size(MaxWidth, MaxHeight);
        public static Size MaxScaledSize => new Size(MaxScaledWidth, MaxScaledHeight);
    }
}
