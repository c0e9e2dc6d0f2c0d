/*
 * Holds the outcome of an area selection: its kind, whether it was cancelled, and the rectangle.
 */
using System.Windows;

namespace LiteRecorderCommon.VideoRecorder
{
    public class SelectionResult
    {
        public bool IsFullscreen { get; set; }
        public bool IsWindow { get; set; }
        public bool Canceled { get; set; }
        public Rect Selection { get; set; }
    }
}
