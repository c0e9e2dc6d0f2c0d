/*
 * Runs the three-second countdown shown before recording and reports how it ended as a task.
 * ShowCountdownAsync puts a fresh view model on the given window, starts a one-second timer and
 * listens for recorder errors and camera preview interaction. It then awaits a
 * TaskCompletionSource that the tick handler or the error handler completes. The timer's Tick
 * handler is attached once in the constructor. Each call creates its own completion source and
 * detaches its handlers once the result arrives.
 */
using System;
using System.Threading.Tasks;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.Webcam;
using LiteRecorderInterfaces;
using Unity;
using RecorderUI;
using VideoPlayerControls;
using WPFCommonControls.ViewModels;

namespace LiteRecorderCommon.VideoRecorder
{
    public class CountdownState : ICountdownState
    {
        private readonly CountdownViewModel _model;
        private readonly ITimer _timer;
        private readonly IVideoRecorderInterop _recorderInterop;
        private readonly ICameraPreview _camPreview;
        private IRecordingWindow _window;
        private TaskCompletionSource<VideoRecorderError> _source;

        [InjectionConstructor]
        public CountdownState(IVideoRecorderInterop recorderInterop, ICameraPreview camPreview) :
            this(recorderInterop, camPreview, new MockableTimer())
        {
            
        }

        public CountdownState(IVideoRecorderInterop recorderInterop, ICameraPreview camPreview, ITimer timer)
        {
            _recorderInterop = recorderInterop;
            _camPreview = camPreview;
            _timer = timer;
            // With a one-second interval and a start count of 3, the countdown lasts three ticks,
            // about three seconds.
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += TimerTick;
            _model = new CountdownViewModel();
        }

        async public Task<VideoRecorderError> ShowCountdownAsync(RecorderSettings settings, IRecordingWindow window)
        {
            // Each call makes a new source, so an earlier countdown's result cannot leak into this
            // one.
            _source = new TaskCompletionSource<VideoRecorderError>();
            _window = window;
            _model.Count = 3;
            _model.RecordingAreaPoints = new RectangleViewModel(settings.RecordingAreaPoints);
            window.AllowsTransparency = true;
            window.DataContext = _model;
            // The window is brought to the front so the countdown is visible above other windows.
            window.GetWindow()?.Activate();
            _timer.Start();
            _recorderInterop.RecorderError += RecorderError;
            _camPreview.InteractionCompleted += PreviewActivated;
            // Completes with None when the count reaches zero, or with the recorder's error code
            // if one is raised first.
            var result = await _source.Task;
            _recorderInterop.RecorderError -= RecorderError;
            _camPreview.InteractionCompleted -= PreviewActivated;
            _timer.Stop();
            return result;
        }

        private void PreviewActivated(object s, EventArgs e)
        {
            // Re-activates the countdown window after the user finishes with the camera preview,
            // which keeps it in front.
            _window?.GetWindow()?.Activate();
        }

        private void TimerTick(object sender, EventArgs eventArgs)
        {
            // The count is decremented before the test: 3 becomes 2, then 1, then 0, and the third
            // tick completes the countdown with no error.
            if (--_model.Count == 0)
            {
                // TrySetResult ignores any later completion attempt, so an error after the count
                // ends cannot change the result.
                _source.TrySetResult(VideoRecorderError.None);
            }
        }

        private void RecorderError(object sender, RecorderErrorEventArgs e)
        {
            // The recorder is cancelled before the error is reported to the awaiting caller.
            _recorderInterop.Cancel();
            _source.TrySetResult(e.Error);
        }

    }
}
