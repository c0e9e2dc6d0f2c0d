/*
 * Timeline state for scrubbing. PlaybackPosition follows the playback through a
 * PlaybackPositionChangedEventProvider, and the three scrub commands drive SetPosition, Pause and
 * Play. While a scrub is in progress, position updates from the provider are ignored so they do
 * not overwrite the scrubbed position. Ready notifications refresh IsReady and Length, and Dispose
 * releases the provider and every handler.
 */
using System;
using System.Windows.Input;
using VideoPlayerInterfaces;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;

namespace VideoPlayerControls
{
    public class TimelineViewModel : ViewModelBase, IDisposable
    {
        private IVideoPlayback _playback;
        private PlaybackPositionChangedEventProvider _playheadUpdater;

        private bool _playOnScrubCompleted;
        private bool _scrubbing;

        public TimelineViewModel(IVideoPlayback playback) : this(playback, new MockableDispatcherTimer()) { }

        /// <summary>
        /// Passes the timer on to the provider, so position updates can be driven by an injected
        /// ITimer.
        /// </summary>
        public TimelineViewModel(IVideoPlayback playback, ITimer timer)
        {
            _playback = playback;
            _playback.Ready += OnPlaybackReady;

            _playheadUpdater = new PlaybackPositionChangedEventProvider(playback, timer);
            _playheadUpdater.PositionChanged += OnPositionChanged;
        }

        public void Dispose()
        {
            _playback.Ready -= OnPlaybackReady;
            _playheadUpdater.PositionChanged -= OnPositionChanged;
            _playheadUpdater.Dispose();
        }

        /// <summary>
        /// Reports 1 until the playback is ready instead of calling GetLength. OnPlaybackReady then
        /// raises the change so bindings read the real length.
        /// </summary>
        public long Length => _playback.IsReady ? _playback.GetLength() : 1L;

        public bool IsReady => _playback.IsReady;

        private long _playbackPosition;
        public long PlaybackPosition
        {
            get => _playbackPosition;
            set => SetProperty(ref _playbackPosition, value);
        }

        private ICommand _scrubStartedCommand;
        public ICommand ScrubStartedCommand => 
            _scrubStartedCommand ?? (_scrubStartedCommand = new RelayCommand(ScrubStarted));

        private ICommand _scrubCompletedCommand;
        public ICommand ScrubCompletedCommand =>
            _scrubCompletedCommand ?? (_scrubCompletedCommand = new RelayCommand(ScrubCompleted));

        private ICommand _scrubDeltaCommand;
        public ICommand ScrubDeltaCommand =>
            _scrubDeltaCommand ?? (_scrubDeltaCommand = new RelayCommand(ScrubDelta));

        /// <summary>
        /// _scrubbing is set before Pause, so any PositionChanged raised while stopping is ignored.
        /// For example, if playback is playing at start, _playOnScrubCompleted becomes true,
        /// playback pauses, and ScrubCompleted resumes it. If it is paused at start, it stays
        /// paused.
        /// </summary>
        private void ScrubStarted()
        {
            _scrubbing = true;
            _playOnScrubCompleted = _playback.IsPlaying;

            _playback.Pause();
            _playback.SetPosition(PlaybackPosition);
        }

        private void ScrubDelta()
        {
            _playback.SetPosition(PlaybackPosition);
        }

        private void ScrubCompleted()
        {
            _scrubbing = false;

            if (_playOnScrubCompleted)
            {
                _playback.Play();
            }
        }

        /// <summary>
        /// Skipped while scrubbing; otherwise it copies the playback's current position into
        /// PlaybackPosition through SetProperty.
        /// </summary>
        private void OnPositionChanged(object sender, EventArgs args)
        {
            if (!_scrubbing)
            {
                PlaybackPosition = _playback.GetPosition();
            }
        }

        private void OnPlaybackReady(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsReady));
            OnPropertyChanged(nameof(Length));
        }
    }
}
