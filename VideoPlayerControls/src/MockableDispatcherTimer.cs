/*
 * Implements ITimer explicitly by forwarding each member to the inherited DispatcherTimer members.
 * PlaybackPositionChangedEventProvider and TimelineViewModel use it by default and accept any
 * other ITimer in its place.
 */
using System;
using System.Windows.Threading;

namespace VideoPlayerControls
{
    internal class MockableDispatcherTimer : DispatcherTimer, ITimer
    {
        TimeSpan ITimer.Interval
        {
            get => Interval;
            set => Interval = value;
        }

        bool ITimer.IsEnabled
        {
            get => IsEnabled;
            set => IsEnabled = value;
        }

        void ITimer.Start() => Start();

        void ITimer.Stop() => Stop();

        event EventHandler ITimer.Tick
        {
            add => Tick += value;
            remove => Tick -= value;
        }
    }
}
