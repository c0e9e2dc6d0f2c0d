// Stand-in for the outside library RecorderUI: the recorder's window contracts, the webcam
// picture-in-picture placement, and screen helpers (RecorderUI.Utilities).
using System;
using System.ComponentModel;
using System.Windows;
using WPFCommonControls.ViewModels;

namespace RecorderUI
{
    /// <summary>Where the webcam sits in the recording area; None fills the area.</summary>
    public enum PipPlacement
    {
        None,
        Auto,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    /// <summary>The full-screen overlay over the recording area.</summary>
    public interface IRecordingWindow
    {
        Window GetWindow();
        void Show();
        void Close();
        bool AllowsTransparency { get; set; }
        object DataContext { get; set; }
        event EventHandler Closed;
    }

    /// <summary>The recorder's control bar, placed next to the recording area.</summary>
    public interface IHudWindow
    {
        Window GetWindow();
        void Show(RectangleViewModel recordingAreaPoints, Window owner);
        void Hide();
        void Close();
        bool IsEnabled { get; set; }
        object DataContext { get; set; }
        object MiniHudDataContext { get; set; }
        bool IsMiniHudAvailable { get; set; }
        Window Owner { get; set; }
        event CancelEventHandler Closing;
    }

    /// <summary>The window the webcam is drawn into.</summary>
    public interface ICameraPreviewWindow
    {
        Window GetWindow();
        IntPtr Handle { get; }
        double PipScale { get; set; }
        PipPlacement Placement { get; }
        void InitializeHandle(Size size);
        void Update(Rect captureRect, PipPlacement placement);
        void Show();
        void Hide();
        void Close();
        /// <summary>The user finished moving or sizing the preview.</summary>
        event EventHandler ResizeCompleted;
        event EventHandler PlacementChanged;
    }

    public static class PositionHelper
    {
        /// <summary>
        /// The webcam's rectangle inside the area: a 4:3 picture whose width is scale times the
        /// area's, margin away from the corner that placement names (Auto is bottom right);
        /// None gives the whole area.
        /// </summary>
        public static Rect GetPosition(Rect area, PipPlacement placement, double scale, double margin)
        {
            if (placement == PipPlacement.None || area.IsEmpty)
                return area;
            var width = Math.Max(1, Math.Min(area.Width * scale, area.Width - 2 * margin));
            var height = Math.Max(1, Math.Min(width * 3 / 4, area.Height - 2 * margin));
            bool left = placement == PipPlacement.TopLeft || placement == PipPlacement.BottomLeft;
            bool top = placement == PipPlacement.TopLeft || placement == PipPlacement.TopRight;
            return new Rect(
                left ? area.Left + margin : area.Right - margin - width,
                top ? area.Top + margin : area.Bottom - margin - height,
                width, height);
        }

        /// <summary>The corner of the area nearest to a point.</summary>
        internal static PipPlacement NearestCorner(Rect area, Point point)
        {
            bool left = point.X < area.Left + area.Width / 2;
            bool top = point.Y < area.Top + area.Height / 2;
            return top ? (left ? PipPlacement.TopLeft : PipPlacement.TopRight)
                       : (left ? PipPlacement.BottomLeft : PipPlacement.BottomRight);
        }
    }
}

namespace RecorderUI.Utilities
{
    /// <summary>The bounds of all screens together, in points.</summary>
    public interface IVirtualScreen
    {
        Rect GetRect();
    }

    public class VirtualScreenWrapper : IVirtualScreen
    {
        public Rect GetRect() => new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
            SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
    }

    public class ScreenBoundsHelper
    {
        readonly IVirtualScreen _virtualScreen;

        public ScreenBoundsHelper(IVirtualScreen virtualScreen)
        {
            _virtualScreen = virtualScreen;
        }

        /// <summary>Moves the rectangle into the virtual screen, shrinking it where it is larger.</summary>
        public Rect FitInsideVirtualScreenPoints(Rect rect)
        {
            var screen = _virtualScreen.GetRect();
            if (rect.IsEmpty)
                return rect;
            var width = Math.Min(rect.Width, screen.Width);
            var height = Math.Min(rect.Height, screen.Height);
            var x = Math.Max(screen.Left, Math.Min(rect.X, screen.Right - width));
            var y = Math.Max(screen.Top, Math.Min(rect.Y, screen.Bottom - height));
            return new Rect(x, y, width, height);
        }
    }

    public static class RectExtensions
    {
        /// <summary>The same rectangle with its size held between min and max; the top left stays.</summary>
        public static Rect ClampSize(this Rect rect, Size min, Size max)
        {
            if (rect.IsEmpty)
                return rect;
            rect.Width = Math.Max(min.Width, Math.Min(max.Width, rect.Width));
            rect.Height = Math.Max(min.Height, Math.Min(max.Height, rect.Height));
            return rect;
        }
    }

    public static class DependencyObjectExtensions
    {
        public static T GetValue<T>(this DependencyObject d, DependencyProperty property) => (T)d.GetValue(property);
    }
}
