/*
 * Content of the hover overlay window. It holds three dependency properties that HoverControls
 * reads and writes, and has no logic beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoPlayerControls
{
    /// <summary>
    /// Interaction logic for HoverControlsContent.xaml
    /// </summary>
    // ReSharper disable once RedundantExtendsListEntry
    public partial class HoverControlsContent : UserControl
    {
        /// <summary>
        /// Written by HoverControls.UpdateVisible: true while the mouse is over the overlay window
        /// or the volume control is open. It is false by default.
        /// </summary>
        public static readonly DependencyProperty ShowPlaybackControlsProperty =
            DependencyProperty.Register(nameof(ShowPlaybackControls), typeof(bool), typeof(HoverControlsContent), new PropertyMetadata(false));

        /// <summary>
        /// HoverControls watches this through a DependencyPropertyDescriptor value-changed handler,
        /// so each change triggers a delayed visibility update. It is false by default.
        /// </summary>
        public static readonly DependencyProperty IsVolumeOpenProperty =
            DependencyProperty.Register(nameof(IsVolumeOpen), typeof(bool), typeof(HoverControlsContent), new PropertyMetadata(false));

        /// <summary>
        /// Copied from HoverControls.PlayerControl when the overlay is built. It has no default, so
        /// it is null until then.
        /// </summary>
        public static readonly DependencyProperty PlayerControlProperty =
            DependencyProperty.Register(nameof(PlayerControl), typeof(VideoPlayerControl), typeof(HoverControlsContent));

        public HoverControlsContent()
        {
            InitializeComponent();
        }

        public bool ShowPlaybackControls
        {
            get => (bool)GetValue(ShowPlaybackControlsProperty);
            set => SetValue(ShowPlaybackControlsProperty, value);
        }

        public bool IsVolumeOpen
        {
            get => (bool)GetValue(IsVolumeOpenProperty);
            set => SetValue(IsVolumeOpenProperty, value);
        }

        public VideoPlayerControl PlayerControl
        {
            get => (VideoPlayerControl)GetValue(PlayerControlProperty);
            set => SetValue(PlayerControlProperty, value);
        }
    }
}
