/*
 * Playback button bar whose look and tooltips are set through dependency properties and whose
 * commands come from a PlaybackButtonsViewModel. Each change of VideoPlayback disposes the
 * previous view model, wraps the new playback in a fresh one and makes it the DataContext of
 * ControlContent. Unloading disposes the view model and drops the reference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoPlayerInterfaces;

namespace VideoPlayerControls
{
    /// <summary>
    /// Interaction logic for PlaybackButtons.xaml
    /// </summary>
    // ReSharper disable once RedundantExtendsListEntry
    public partial class PlaybackButtons : UserControl
    {
        /// <summary>
        /// View model for the current VideoPlayback, or null when VideoPlayback is null or after
        /// unload. This control owns it and disposes it, which removes its handlers from the
        /// playback.
        /// </summary>
        private PlaybackButtonsViewModel _viewModel;

        /// <summary>
        /// Defaults to true. Every other property here without an explicit default starts as null.
        /// </summary>
        public static readonly DependencyProperty ShowFrameControlsProperty =
            DependencyProperty.Register(nameof(ShowFrameControls), typeof(bool), typeof(PlaybackButtons), new PropertyMetadata(true));

        /// <summary>
        /// Each brush default is a single instance in the metadata, shared by every PlaybackButtons
        /// that keeps the default. ButtonHoverForegroundBrush has no default and stays null until
        /// set.
        /// </summary>
        public static readonly DependencyProperty ButtonHoverBrushProperty =
           DependencyProperty.Register(nameof(ButtonHoverBrush), typeof(Brush), typeof(PlaybackButtons),
               new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x26, 0xDA, 0xE1, 0xE5))));

        public static readonly DependencyProperty ButtonHoverForegroundBrushProperty =
          DependencyProperty.Register(nameof(ButtonHoverForegroundBrush), typeof(Brush), typeof(PlaybackButtons));

        public static readonly DependencyProperty ButtonPressedBrushProperty =
            DependencyProperty.Register(nameof(ButtonPressedBrush), typeof(Brush), typeof(PlaybackButtons),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x4E, 0xDA, 0xE1, 0xE5))));

        /// <summary>
        /// Registered with a change callback, so assigning a new playback or null rebuilds the view
        /// model. Setting the same reference again does not raise the callback.
        /// </summary>
        public static readonly DependencyProperty VideoPlaybackProperty =
          DependencyProperty.Register(nameof(VideoPlayback), typeof(IVideoPlayback), typeof(PlaybackButtons),
             new PropertyMetadata(null, OnVideoPlaybackChanged));

        /// <summary>
        /// The four tooltip strings have no default and are null until set.
        /// </summary>
        public static readonly DependencyProperty PlayToolTipProperty =
            DependencyProperty.Register(nameof(PlayToolTip), typeof(string), typeof(PlaybackButtons));

        public static readonly DependencyProperty PauseToolTipProperty =
            DependencyProperty.Register(nameof(PauseToolTip), typeof(string), typeof(PlaybackButtons));

        public static readonly DependencyProperty IncrementFrameToolTipProperty =
            DependencyProperty.Register(nameof(IncrementFrameToolTip), typeof(string), typeof(PlaybackButtons));

        public static readonly DependencyProperty DecrementFrameToolTipProperty =
            DependencyProperty.Register(nameof(DecrementFrameToolTip), typeof(string), typeof(PlaybackButtons));

        public PlaybackButtons()
        {
            InitializeComponent();

            Unloaded += OnUnloaded;
        }

        public bool ShowFrameControls
        {
            get => (bool)GetValue(ShowFrameControlsProperty);
            set => SetValue(ShowFrameControlsProperty, value);
        }

        public Brush ButtonHoverBrush
        {
            get => (Brush)GetValue(ButtonHoverBrushProperty);
            set => SetValue(ButtonHoverBrushProperty, value);
        }

        public Brush ButtonHoverForegroundBrush
        {
            get => (Brush)GetValue(ButtonHoverForegroundBrushProperty);
            set => SetValue(ButtonHoverForegroundBrushProperty, value);
        }

        public Brush ButtonPressedBrush
        {
            get => (Brush)GetValue(ButtonPressedBrushProperty);
            set => SetValue(ButtonPressedBrushProperty, value);
        }

        public IVideoPlayback VideoPlayback
        {
            get => (IVideoPlayback)GetValue(VideoPlaybackProperty);
            set => SetValue(VideoPlaybackProperty, value);
        }

        /// <summary>
        /// Static callback required by the metadata. It forwards to the instance, and the as cast
        /// makes it do nothing for any other sender type.
        /// </summary>
        private static void OnVideoPlaybackChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args) =>
            (sender as PlaybackButtons)?.OnPlaybackChanged();

        public string PlayToolTip
        {
            get => (string)GetValue(PlayToolTipProperty);
            set => SetValue(PlayToolTipProperty, value);
        }

        public string PauseToolTip
        {
            get => (string)GetValue(PauseToolTipProperty);
            set => SetValue(PauseToolTipProperty, value);
        }

        public string IncrementFrameToolTip
        {
            get => (string)GetValue(IncrementFrameToolTipProperty);
            set => SetValue(IncrementFrameToolTipProperty, value);
        }

        public string DecrementFrameToolTip
        {
            get => (string)GetValue(DecrementFrameToolTipProperty);
            set => SetValue(DecrementFrameToolTipProperty, value);
        }

        /// <summary>
        /// Disposes before replacing, so the old view model stops listening to its playback before
        /// the new one subscribes. With a null VideoPlayback the DataContext also becomes null.
        /// </summary>
        private void OnPlaybackChanged()
        {
            _viewModel?.Dispose();

            _viewModel = VideoPlayback != null ? new PlaybackButtonsViewModel(VideoPlayback) : null;
            ControlContent.DataContext = _viewModel;
        }

        /// <summary>
        /// Disposes the view model so it no longer holds handlers on the playback. Clearing the
        /// field means a later VideoPlayback change does not dispose it a second time.
        /// </summary>
        private void OnUnloaded(object sender, System.EventArgs args)
        {
            _viewModel?.Dispose();
            _viewModel = null;
        }
    }
}
