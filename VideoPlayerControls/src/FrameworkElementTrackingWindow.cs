using System.Windows;
using WPFCommonControls.ExtensionMethods;

namespace VideoPlayerControls
{
    /// <summary>
    /// Borderless, taskbar-less window owned by the parent, so it stays above the parent and
    /// minimizes with it while covering the target element. The caller shows it, once its
    /// transparency and content are set.
    /// </summary>
    public class FrameworkElementTrackingWindow : Window
    {
        private FrameworkElement _target;

        public FrameworkElementTrackingWindow(FrameworkElement target, Window parent)
        {
            AllowsTransparency = false;
            Owner = parent;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStyle = WindowStyle.None;

            _target = target;

            // track the size and position of the target element

            _target.SizeChanged += (sender, args) => UpdatePosition();
            // Parent moves and resizes shift the target on screen without raising the target's own
            // SizeChanged, so both are tracked.
            parent.LocationChanged += (sender, args) => UpdatePosition();
            parent.SizeChanged += (sender, args) => UpdatePosition();

            UpdatePosition();
        }

        /// <summary>
        /// Converts the target's corners to screen coordinates; the window size is their
        /// difference, e.g. (100,50) to (740,410) gives 640 by 360.
        /// </summary>
        private void UpdatePosition()
        {
            var topLeft = _target.PointToScreen(new Point(0, 0));
            var bottomRight = _target.PointToScreen(new Point(_target.ActualWidth, _target.ActualHeight));
            this.MoveWindow(topLeft.X, topLeft.Y, (bottomRight.X - topLeft.X), (bottomRight.Y - topLeft.Y));
        }
    }
}
