/*
 * Timeline user control that exposes track and playhead brushes and binds its ControlContent
 * element to a TimelineViewModel built from Playback. The view model is rebuilt whenever Playback
 * changes and again on every Loaded, and is disposed on Unloaded. After an unload and reload it is
 * therefore a fresh view model with live playback subscriptions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoPlayerInterfaces;

namespace VideoPlayerControls
{
    /// <summary>
    /// Interaction logic for TimelineControls.xaml
    /// </summary>
    // ReSharper disable once RedundantExtendsListEntry
    public partial class TimelineControls : UserControl
    {
        /// <summary>
        /// This control owns it. Disposing it removes its handlers from the playback and stops its
        /// position timer.
        /// </summary>
        private TimelineViewModel _viewModel;

        /// <summary>
        /// Each brush default is a single instance in the metadata, shared by every
        /// TimelineControls that keeps it.
        /// </summary>
        public static readonly DependencyProperty TrackHighlightProperty =
            DependencyProperty.Register(nameof(TrackHighlight), typeof(Brush), typeof(TimelineControls),
                new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0x42, 0x53, 0x57))));

        public static readonly DependencyProperty TrackBackgroundProperty =
            DependencyProperty.Register(nameof(TrackBackground), typeof (Brush), typeof (TimelineControls),
                new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0x16, 0x1B, 0x1D))));

        public static readonly DependencyProperty PlayheadBrushProperty =
            DependencyProperty.Register(nameof(PlayheadBrush), typeof(Brush), typeof(TimelineControls),
                new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public static readonly DependencyProperty PlaybackProperty =
          DependencyProperty.Register(nameof(Playback), typeof(IVideoPlayback), typeof(TimelineControls),
             new PropertyMetadata(null, OnPlaybackChanged));

        public TimelineControls()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public Brush TrackHighlight
        {
            get => (Brush) GetValue(TrackHighlightProperty);
            set => SetValue(TrackHighlightProperty, value);
        }

        public Brush TrackBackground
        {
            get => (Brush) GetValue(TrackBackgroundProperty);
            set => SetValue(TrackBackgroundProperty, value);
        }

        public Brush PlayheadBrush
        {
            get => (Brush) GetValue(PlayheadBrushProperty);
            set => SetValue(PlayheadBrushProperty, value);
        }

        public IVideoPlayback Playback
        {
            get => (IVideoPlayback)GetValue(PlaybackProperty);
            set => SetValue(PlaybackProperty, value);
        }

        private static void OnPlaybackChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args) => 
            (sender as TimelineControls)?.OnPlaybackChanged();

        /// <summary>
        /// Disposes the old view model before creating the new one, so only one position timer and
        /// one set of playback handlers exist at a time. A null Playback leaves the DataContext
        /// null.
        /// </summary>
        private void OnPlaybackChanged()
        {
            _viewModel?.Dispose();

            _viewModel = Playback != null ? new TimelineViewModel(Playback) : null;
            ControlContent.DataContext = _viewModel;
        }

        /// <summary>
        /// Unloaded disposes the view model, so Loaded rebuilds it from the current Playback. On
        /// first load this replaces the one created when Playback was set.
        /// </summary>
        private void OnLoaded(object sender, System.EventArgs args) => OnPlaybackChanged();

        private void OnUnloaded(object sender, System.EventArgs args)
        {
            _viewModel?.Dispose();
            _viewModel = null;
        }
    }
}
