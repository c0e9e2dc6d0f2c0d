using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using WPFCommonControls.ExtensionMethods;

namespace VideoPlayerControls
{
    /// <summary>
    /// Invisible placeholder that, once loaded, creates a separate topmost window over the player
    /// so controls can draw above native video content.
    /// </summary>
    public class HoverControls : FrameworkElement
    {
        private FrameworkElementTrackingWindow _childWindow;
        private HoverControlsContent _controls;
        private Window _window;

        public static readonly DependencyProperty PlayerControlProperty =
            DependencyProperty.Register(nameof(PlayerControl), typeof(VideoPlayerControl), typeof(HoverControls));

        public VideoPlayerControl PlayerControl
        {
            get => (VideoPlayerControl)GetValue(PlayerControlProperty);
            set => SetValue(PlayerControlProperty, value);
        }

        public static readonly DependencyProperty PositioningTargetProperty =
            DependencyProperty.Register(nameof(PositioningTarget), typeof(FrameworkElement), typeof(HoverControls));

        public FrameworkElement PositioningTarget
        {
            get => (FrameworkElement) GetValue(PositioningTargetProperty);
            set => SetValue(PositioningTargetProperty, value);
        }

        public HoverControls()
        {
            Loaded += HoverControls_Loaded;
            Unloaded += HoverControls_Unloaded;
        }

        private void HoverControls_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a containing window there is nothing to own or track, so the overlay is
            // never created.
            var window = this.FindLogicalAncestor<Window>();
            if (window == null) return;

            // track changes in the containing window to synch the control window

            _window = window;
            window.Activated += Window_ActivationChanged;
            window.Deactivated += Window_ActivationChanged;

            // create the control elements

            _controls = new HoverControlsContent { PlayerControl = PlayerControl };

            // track the size and position of the position target

            _childWindow = new FrameworkElementTrackingWindow(PositioningTarget ?? PlayerControl, window);
            // Transparency is set before Show because a window cannot change AllowsTransparency
            // after it is shown.
            _childWindow.Content = _controls;
            _childWindow.AllowsTransparency = true;
            _childWindow.Show();
            // Topmost is set after Show, once the window exists.
            _childWindow.Topmost = true;

            // track MouseOver (need to do it on the window in order for the hit test to register)

            _childWindow.Activated += (s, a) => UpdateEnabled();
            _childWindow.Deactivated += (s, a) => UpdateEnabled();
            _childWindow.MouseEnter += (s, a) => UpdateVisible();
            _childWindow.MouseLeave += (s, a) => UpdateVisible();

            // track changes in the volume control open property (for controls window sizing)

            DependencyPropertyDescriptor.FromProperty(HoverControlsContent.IsVolumeOpenProperty, typeof(HoverControlsContent)).AddValueChanged(_controls, OnIsVolumeOpenChanged);
            
            // set initial sizes and visibility

            UpdateEnabled();
        }

        /// <summary>
        /// Closes the overlay and leaves the containing window, so a later load builds one overlay
        /// again instead of a second.
        /// </summary>
        private void HoverControls_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_window == null) return;

            _window.Activated -= Window_ActivationChanged;
            _window.Deactivated -= Window_ActivationChanged;
            _window = null;
            DependencyPropertyDescriptor.FromProperty(HoverControlsContent.IsVolumeOpenProperty, typeof(HoverControlsContent)).RemoveValueChanged(_controls, OnIsVolumeOpenChanged);
            _childWindow.Close();
        }

        private void Window_ActivationChanged(object sender, EventArgs e) => UpdateEnabled();

        /// <summary>
        /// Runs UpdateVisible once after 25 ms; each call creates its own timer that stops itself
        /// after the first tick.
        /// </summary>
        private void OnIsVolumeOpenChanged(object sender, EventArgs e)
        {
            // use a slight delay for visibility update to allow layout to finish

            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(25);
            timer.Tick += (s, a) =>
            {
                UpdateVisible();
                timer.Stop();
            };

            timer.Start();
        }

        /// <summary>
        /// Assumes the overlay has already been created; both windows are queried on every
        /// activation change.
        /// </summary>
        private void UpdateEnabled()
        {
            var anyActive = this.FindLogicalAncestor<Window>().IsActive || _childWindow.IsActive;
            // An alpha of 1 is nearly invisible but still hit-testable, so mouse enter and leave
            // register while either window is active; a fully transparent background lets the
            // mouse pass through.
            _childWindow.Background = new SolidColorBrush(anyActive ? Color.FromArgb(1, 255, 255, 255) : Colors.Transparent);

            UpdateVisible();
        }

        private void UpdateVisible()
        {
            // if the mouse is over the controls, show playback controls (ie. is ready)
            // if the volume is open, show playback controls (disable / enable based on ready state)

            _controls.ShowPlaybackControls = _childWindow.IsMouseOver || _controls.IsVolumeOpen;
        }
    }
}
