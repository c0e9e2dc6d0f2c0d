using System;

namespace VideoPlayerControls
{
    /// <summary>
    /// This is an abstraction of DispatcherTimer to allow the testing of class
    /// that use a DispatcherTimer.
    /// </summary>
    public interface ITimer
    {
        TimeSpan Interval { get; set; }
        bool IsEnabled { get; set; }
        void Start();
        void Stop();

        /// <summary>
        /// Actual implementation, wrapping DispatcherTimer, uses the tick event
        /// so this event needs to be named the same.
        /// </summary>
        event EventHandler Tick;
    }
}
