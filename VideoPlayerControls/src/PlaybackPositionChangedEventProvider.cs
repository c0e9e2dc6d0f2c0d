/*
 * Turns playback state into one PositionChanged event. It fires about every 33 ms (1/30 s) while
 * playing, once on each PositionSet, and once more when playback stops. IsPlayingChanged starts
 * and stops the timer, and Dispose unhooks every handler and stops the timer.
 */
using System;
using VideoPlayerInterfaces;

namespace VideoPlayerControls
{
    public class PlaybackPositionChangedEventProvider : IDisposable
    {
        private ITimer _timer;
        private IVideoPlayback _playback;

        public event EventHandler PositionChanged;

        public PlaybackPositionChangedEventProvider(IVideoPlayback playback) : this(playback, new MockableDispatcherTimer()) { }

        /// <summary>
        /// Taking the ITimer lets a test timer replace MockableDispatcherTimer. The timer starts at
        /// once if playback is already playing, because the handler only reacts to later changes.
        /// </summary>
        public PlaybackPositionChangedEventProvider(IVideoPlayback playback, ITimer timer)
        {
            _playback = playback;
            _timer = timer;
            _timer.Interval = TimeSpan.FromSeconds(1.0 / 30);
            _timer.Tick += FireEvent;

            // hook up IsPlaying and PositionSet events to control timer lifetime

            _playback.IsPlayingChanged += OnIsPlayingChanged;
            _playback.PositionSet += FireEvent;

            if (_playback.IsPlaying) _timer.Start();
        }

        public void Dispose()
        {
            _playback.IsPlayingChanged -= OnIsPlayingChanged;
            _playback.PositionSet -= FireEvent;
            _timer.Tick -= FireEvent;
            _timer.Stop();
        }

        private void OnIsPlayingChanged(object sender, EventArgs e)
        {
            if (_playback.IsPlaying)
            {
                _timer.Start();
            }
            else if (_playback.IsPlaying == false)
            {
                // still want PositionChanged to be fired in this case, as the UX will be wrong otherwise
                FireEvent(null, null);

                _timer.Stop();
            }
        }

        /// <summary>
        /// Always passes this provider and EventArgs.Empty, whatever the source event sent, so
        /// calling FireEvent(null, null) works.
        /// </summary>
        private void FireEvent(object sender, EventArgs args) => PositionChanged?.Invoke(this, EventArgs.Empty);
    }
}
