/*
 * Runs recording sessions through RecordingTaskProvider, RecorderInterop and a RecorderEngine, and
 * checks each session's stop reason, error, file path and the recorder's state. xUnit builds a new
 * instance for each test, so every test gets its own temp directory and settings, and Dispose
 * deletes them. The Initialize and Start helpers subscribe to an interop event before making the
 * call, then block until that event arrives. A test therefore moves on only after the engine has
 * answered. One test swaps in AnswersAtOnceRecorder to check how an error and a cancel are
 * ordered, and another builds RecordingResult values directly to check how ReasonStopped is
 * derived.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using LiteRecorderCommon.VideoRecorder;
using LiteRecorderInterfaces;
using LiteRecorderInterop;
using Xunit;

namespace LiteRecorder.Tests.Video
{
    /// <summary>
    /// The recorder as the app joins it: RecordingTaskProvider over RecorderInterop over the engine
    /// stand-in, whose callbacks reach RecorderInterop through EngineCallbacks.
    /// </summary>
    public class RecordingTests : IDisposable
    {
        /// <summary>
        /// Upper bound for every blocking wait, so a recorder that never answers fails the test
        /// instead of hanging the run.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// The GUID in the name keeps each instance's capture file apart from every other
        /// instance's file.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "VideoTests_" + Guid.NewGuid().ToString("N"));
        readonly RecorderSettings _settings = new RecorderSettings();
        readonly EngineCallbacks _callbacks = new EngineCallbacks();
        readonly RecorderInterop _interop;
        readonly RecordingTaskProvider _recording;

        public RecordingTests()
        {
            Directory.CreateDirectory(_dir);
            // Set before the engine is built from these settings; the first test expects this
            // exact path back as the session's file.
            _settings.TempFilePath = Path.Combine(_dir, "capture.mp4");
            // The same EngineCallbacks object is the engine's callback sink and the interop's
            // event source, which is how engine reports reach RecorderInterop.
            _interop = new RecorderInterop(new RecorderEngine(_callbacks, _settings), _callbacks);
            _recording = new RecordingTaskProvider(_interop);
        }

        /// <summary>
        /// Recursive delete, so the capture file and anything else written there go too.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Task.Wait with a timeout returns false if time runs out, which fails the assert; Result
        /// is read only after the task has finished. A faulted task throws out of Wait.
        /// </summary>
        static T Within<T>(Task<T> task)
        {
            Assert.True(task.Wait(Wait), "the recorder did not answer");
            return task.Result;
        }

        void Initialize(Rect area)
        {
            var initialized = new TaskCompletionSource<bool>();
            // TrySetResult lets the event be raised more than once without throwing.
            EventHandler done = (s, e) => initialized.TrySetResult(true);
            // Subscribing before the call catches an event raised during Initialize itself.
            _interop.RecorderInitialized += done;
            _interop.Initialize(area);
            Within(initialized.Task);
            // Removed so the handler is not left attached when a test initialises a second time.
            _interop.RecorderInitialized -= done;
        }

        /// <summary>Starts a session and returns its task once the engine reports it is recording.</summary>
        Task<RecordingResult> Start()
        {
            var started = new TaskCompletionSource<bool>();
            EventHandler done = (s, e) => started.TrySetResult(true);
            _interop.RecorderStarted += done;
            // The returned task completes only when the session ends, so it is handed back
            // unawaited once recording has begun.
            var session = _recording.StartAsync();
            Within(started.Task);
            _interop.RecorderStarted -= done;
            return session;
        }

        [Fact]
        public void RecordingStopsIntoTheFileTheSettingsName()
        {
            Initialize(new Rect(0, 0, 640, 480));
            Assert.Equal(RecorderState.Initialized, _interop.State);

            var session = Start();
            Assert.Equal(RecorderState.Recording, _interop.State);
            // Stop ends the session normally; its task should then carry Complete and the
            // settings' file path.
            _recording.Stop();

            var result = Within(session);
            Assert.Equal(RecordingResult.StopReason.Complete, result.ReasonStopped);
            Assert.Equal(_settings.TempFilePath, result.FilePath);
            Assert.Equal(RecorderState.Idle, _interop.State);
        }

        [Fact]
        public void RestartAndCancelEndTheirSessionsWithTheirReasons()
        {
            Initialize(new Rect(0, 0, 640, 480));
            var first = Start();
            // Restart ends the first session, whose result must read Restarting.
            _recording.Restart();
            Assert.Equal(RecordingResult.StopReason.Restarting, Within(first).ReasonStopped);

            // A later session gets a fresh result, and Cancel no longer reports a restart.
            Initialize(new Rect(0, 0, 640, 480));
            var second = Start();
            _recording.Cancel();
            var result = Within(second);
            Assert.Equal(RecordingResult.StopReason.Cancelled, result.ReasonStopped);
            // A cancelled session has no file path, and the capture file is not left on disk.
            Assert.Null(result.FilePath);
            Assert.False(File.Exists(_settings.TempFilePath));
        }

        [Fact]
        public void EngineErrorsEndTheSessionAndLeaveTheRecorderIdle()
        {
            // Starting without an initialised area is refused by the engine.
            var result = Within(_recording.StartAsync());
            // StartAsync still returns a finished result here, with FatalError and InvalidState
            // carried from the engine's report.
            Assert.Equal(RecordingResult.StopReason.FatalError, result.ReasonStopped);
            Assert.Equal(VideoRecorderError.InvalidState, result.Error);

            // An error after initialising returns the recorder's state to Idle.
            Initialize(new Rect(0, 0, 640, 480));
            var error = new TaskCompletionSource<VideoRecorderError>();
            _interop.RecorderError += (s, e) => error.TrySetResult(e.Error);
            // An empty rectangle is reported through the RecorderError event as SizeOutOfBounds.
            _interop.Initialize(Rect.Empty);
            Assert.Equal(VideoRecorderError.SizeOutOfBounds, Within(error.Task));
            // The recorder drops from Initialized back to Idle after the error.
            Assert.Equal(RecorderState.Idle, _interop.State);
        }

        [Fact]
        public void AnErrorStaysTheResultWhenTheCancelItCausesReportsAtOnce()
        {
            // The State of AnswersAtOnceRecorder is fixed at Recording, so StartAsync can be
            // called without any start event.
            var recorder = new AnswersAtOnceRecorder();
            var recording = new RecordingTaskProvider(recorder);
            var session = recording.StartAsync();

            // The test expects the provider to answer this error by calling Cancel once. Cancel
            // reports RecorderCanceled inside that same call, and the result must still read
            // FatalError with this error, not Cancelled.
            recorder.Fail(VideoRecorderError.NoScreenSamples);

            var result = Within(session);
            Assert.Equal(RecordingResult.StopReason.FatalError, result.ReasonStopped);
            Assert.Equal(VideoRecorderError.NoScreenSamples, result.Error);
            Assert.Equal(1, recorder.Cancels);
        }

        [Fact]
        public void StopReasonFollowsTheErrorTheFileAndTheSuspend()
        {
            // An error outranks the reason given: Complete plus NoSamples reads FatalError.
            Assert.Equal(RecordingResult.StopReason.FatalError,
                new RecordingResult(RecordingResult.StopReason.Complete, "a.mp4", VideoRecorderError.NoSamples).ReasonStopped);
            // Complete with no file path reads Cancelled, as nothing was saved.
            Assert.Equal(RecordingResult.StopReason.Cancelled, new RecordingResult(RecordingResult.StopReason.Complete).ReasonStopped);

            // A recording stopped by a suspend goes to the preview with a notice, if it has a file.
            var suspended = new RecordingResult(RecordingResult.StopReason.Complete, "a.mp4") { StoppedBySleep = true };
            // A file plus StoppedBySleep turns Complete into SystemSuspended.
            Assert.Equal(RecordingResult.StopReason.SystemSuspended, suspended.ReasonStopped);
            var empty = new RecordingResult(RecordingResult.StopReason.Cancelled) { StoppedBySleep = true };
            // With no file, StoppedBySleep changes nothing and the result stays Cancelled.
            Assert.Equal(RecordingResult.StopReason.Cancelled, empty.ReasonStopped);
        }

        /// <summary>
        /// Raises the engine's callbacks as events on the engine's thread (the app's
        /// RecorderInteropEvents hops to the WPF dispatcher, which does not run here).
        /// </summary>
        class EngineCallbacks : IVideoRecorderCallback, IVideoRecorderCallbackEvents
        {
            public event EventHandler RecorderCanceled;
            public event EventHandler RecorderStarted;
            public event EventHandler<RecorderStoppedEventArgs> RecorderStopped;
            public event EventHandler RecorderInitialized;
            public event EventHandler<RecorderErrorEventArgs> RecorderError;
            public event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
            public event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged;

            /// <summary>
            /// Each method raises its matching event at once on the caller's thread; with no
            /// subscriber the null-conditional call does nothing.
            /// </summary>
            public void Canceled() => RecorderCanceled?.Invoke(this, EventArgs.Empty);
            public void Started() => RecorderStarted?.Invoke(this, EventArgs.Empty);
            public void Stopped(string path) => RecorderStopped?.Invoke(this, new RecorderStoppedEventArgs(path));
            public void Initialized() => RecorderInitialized?.Invoke(this, EventArgs.Empty);
            /// <summary>
            /// The camera error code is passed along unchanged in the event args.
            /// </summary>
            public void Error(VideoRecorderError error, int camError) => RecorderError?.Invoke(this, new RecorderErrorEventArgs(error, camError));
            public void VolumeLevelUpdated(int level) => VolumeLevelChanged?.Invoke(this, new VolumeLevelEventArgs { VolumeLevel = level });
            public void SystemAudioLevelUpdated(int level) => SystemAudioLevelChanged?.Invoke(this, new VolumeLevelEventArgs { VolumeLevel = level });
        }

        /// <summary>A recorder that reports its cancel while Cancel runs.</summary>
        class AnswersAtOnceRecorder : IVideoRecorderInterop
        {
            /// <summary>
            /// Counts calls to Cancel for the final assert.
            /// </summary>
            public int Cancels;
            public RecorderState State => RecorderState.Recording;
            public event EventHandler RecorderCanceled;
            /// <summary>
            /// Empty accessors discard subscriptions, so these events can never fire.
            /// </summary>
            public event EventHandler RecorderStarted { add { } remove { } }
            public event EventHandler<RecorderStoppedEventArgs> RecorderStopped { add { } remove { } }
            public event EventHandler RecorderInitialized { add { } remove { } }
            public event EventHandler<RecorderErrorEventArgs> RecorderError;
            public event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged { add { } remove { } }
            public event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged { add { } remove { } }

            /// <summary>
            /// Raises RecorderError synchronously, as an engine report would arrive.
            /// </summary>
            public void Fail(VideoRecorderError error) => RecorderError?.Invoke(this, new RecorderErrorEventArgs(error));

            public void Cancel()
            {
                Cancels++;
                // Raised before Cancel returns, so a subscriber hears of the cancel while its own
                // call to Cancel is still running.
                RecorderCanceled?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// The remaining members do nothing, because the test only exercises the error and
            /// cancel path.
            /// </summary>
            public void Initialize(Rect recordingRect) { }
            public void Start() { }
            public void Stop() { }
            public void MuteMicrophone(bool mute) { }
            public void MuteSystemAudio(bool mute) { }
            public void Pause(bool pause) { }
            public void ShowWebcam(bool show, IntPtr handle) { }
        }
    }
}
