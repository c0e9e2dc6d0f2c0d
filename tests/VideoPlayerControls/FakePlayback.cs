/*
 * Implements IVideoPlayback and ITimer so tests can see exactly what the control view-models asked
 * for. FakePlayback stores the last position and volume and a net count of frame steps. It raises
 * IsPlayingChanged or PositionSet synchronously whenever Play, Pause or SetPosition change its
 * state. FakeTimer only records whether it is enabled, and raises Tick only when a test calls
 * Fire.
 */
using System;
using VideoPlayerControls;
using VideoPlayerInterfaces;

namespace LiteRecorder.Tests.VideoPlayerControls
{
    /// <summary>A player that records what the controls ask of it.</summary>
    class FakePlayback : IVideoPlayback
    {
        /// <summary>
        /// Settable so a test can start with a player that is not ready.
        /// </summary>
        public bool IsReady { get; set; } = true;
        public bool IsPlaying { get; private set; }
        /// <summary>
        /// Tests write this field directly to move the position without raising PositionSet, unlike
        /// SetPosition.
        /// </summary>
        public long Position;
        public double? Volume;
        /// <summary>
        /// Counts +1 per forward step and −1 per backward step.
        /// </summary>
        public int Steps;

        /// <summary>
        /// Empty accessors: these events are never raised.
        /// </summary>
        public event EventHandler Ready { add { } remove { } }
        public event EventHandler IsPlayingChanged;
        public event EventHandler PositionSet;
        public event EventHandler Opened { add { } remove { } }
        public event EventHandler Step { add { } remove { } }
        public event EventHandler<VideoPlayerErrorEventArgs> OnError { add { } remove { } }

        public void Play() => SetPlaying(true);
        public void Pause() => SetPlaying(false);

        void SetPlaying(bool playing)
        {
            IsPlaying = playing;
            IsPlayingChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetPosition(long position)
        {
            Position = position;
            PositionSet?.Invoke(this, EventArgs.Empty);
        }

        public long GetPosition() => Position;
        /// <summary>
        /// A fixed length of 1000 gives the timeline a known range.
        /// </summary>
        public long GetLength() => 1000;
        public void SetVolume(double volume) => Volume = volume;
        public void FrameStep(bool forward) => Steps += forward ? 1 : -1;
        public void Initialize(IntPtr hwnd) { }
        public void OpenFile(string path) { }
        public void Close() { }
        public void Resize(int width, int height) { }
    }

    class FakeTimer : ITimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; set; }
        public event EventHandler Tick;
        public void Start() => IsEnabled = true;
        public void Stop() => IsEnabled = false;
        /// <summary>
        /// Fire is the only way Tick is raised; Start and Stop just flip IsEnabled.
        /// </summary>
        public void Fire() => Tick?.Invoke(this, EventArgs.Empty);
    }
}
