/*
 * Connects a volume panel to a playback object. Assigning VideoPlayback builds a fresh
 * VolumeControlVm and makes it the DataContext of the ControlContent element from the XAML.
 * Clearing VideoPlayback sets that DataContext to null. IsOpen and ButtonHoverBrush only hold
 * values, and neither has a change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoPlayerInterfaces;

namespace VideoPlayerControls
{
    public partial class PopupVolumeControl : UserControl
    {
        public PopupVolumeControl()
        {
            InitializeComponent();
        }

        #region VideoPlayback

        public static readonly DependencyProperty VideoPlaybackProperty =
            DependencyProperty.Register(
                "VideoPlayback",
                typeof(IVideoPlayback),
                typeof(PopupVolumeControl),
                new PropertyMetadata(null, OnVideoPlaybackChanged));

        public IVideoPlayback VideoPlayback
        {
            get => (IVideoPlayback)GetValue(VideoPlaybackProperty);
            set => SetValue(VideoPlaybackProperty, value);
        }

        /// <summary>
        /// PropertyMetadata requires a static callback, so this one forwards to the instance and
        /// ignores senders of any other type.
        /// </summary>
        static void OnVideoPlaybackChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as PopupVolumeControl)?.OnPlaybackChanged();
        }

        void OnPlaybackChanged()
        {
            // Each assignment creates a new view model. Its constructor defaults to full volume
            // and pushes that level to the playback, so setting VideoPlayback again resets the
            // volume to 1.0.
            ControlContent.DataContext =
               VideoPlayback != null ?
                new VolumeControlVm(VideoPlayback)
                : null;
        }

        #endregion

        #region IsOpen

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(PopupVolumeControl),
            new PropertyMetadata(false));

        #endregion

        #region ButtonHoverBrush

        /// <summary>
        /// The default brush is one shared instance, created once for the metadata and used by
        /// every control that doesn't set its own.
        /// </summary>
        public static readonly DependencyProperty ButtonHoverBrushProperty =
            DependencyProperty.Register("ButtonHoverBrush", typeof(Brush), typeof(PopupVolumeControl), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x26, 0xda, 0xe1, 0xe5))));

        #endregion

        #region IsOpen

        public bool IsOpen
        {
            get => (bool) GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public Brush ButtonHoverBrush
        {
            get => (Brush)GetValue(ButtonHoverBrushProperty);
            set => SetValue(ButtonHoverBrushProperty, value);
        }


        #endregion
    }
}
