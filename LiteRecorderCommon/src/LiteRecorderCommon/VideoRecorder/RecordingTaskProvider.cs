/*
 * Turns the recorder's start, stop, cancel and error events into one awaitable result per
 * recording. StartAsync attaches its handlers, starts the recorder and awaits a shared
 * TaskCompletionSource that one of those handlers completes. It then swaps in a fresh source and
 * detaches the handlers, so the next StartAsync waits on a new task. Cancel and Restart both
 * cancel the recorder and differ only in the flag the cancel handler reads. Volume events are
 * forwarded for the whole lifetime.
 */
using System;
using System.Threading.Tasks;
using LiteRecorderInterfaces;

namespace LiteRecorderCommon.VideoRecorder
{
    public class RecordingTaskProvider : IRecordingTaskProvider
    {
        private IVideoRecorderInterop _recorder;
        /// <summary>
        /// Read by the cancel handler to tell a restart apart from a plain cancel.
        /// </summary>
        private bool _restart = false;

        public event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
        public event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged;

        /// <summary>
        /// SetResult throws if the task has already completed, so each session must end through
        /// exactly one of the three handlers.
        /// </summary>
        private TaskCompletionSource<RecordingResult> _source = new TaskCompletionSource<RecordingResult>();

        public RecordingTaskProvider(IVideoRecorderInterop recorder)
        {
            _recorder = recorder;
            _recorder.VolumeLevelChanged += (sender, args) => { VolumeLevelChanged?.Invoke(this, args);};
            _recorder.SystemAudioLevelChanged += (sender, args) => { SystemAudioLevelChanged?.Invoke(this, args); };
        }

        public async Task<RecordingResult> StartAsync()
        {
            // Cleared so that a Restart from an earlier session does not mark this one as
            // restarting.
            _restart = false;
            _recorder.RecorderStopped += RecorderStopped;
            _recorder.RecorderError += RecorderError;
            _recorder.RecorderCanceled += RecorderCanceled;
            _recorder.Start();
            var result = await _source.Task;
            // The completed source is replaced before the next StartAsync can await it.
            _source = new TaskCompletionSource<RecordingResult>();
            _recorder.RecorderStopped -= RecorderStopped;
            _recorder.RecorderError -= RecorderError;
            _recorder.RecorderCanceled -= RecorderCanceled;
            return result;
        }

        public void Stop()
        {
            _recorder.Stop();
        }

        public void Cancel()
        {
            _restart = false;
            _recorder.Cancel();
        }

        /// <summary>
        /// Does not start a new recording itself. It cancels with the flag set, so the awaiting
        /// StartAsync returns a Restarting result.
        /// </summary>
        public void Restart()
        {
            _restart = true;
            _recorder.Cancel();
        }

        public void MuteMicrophone(bool mute)
        {
            _recorder.MuteMicrophone(mute);
        }

        public void MuteSystemAudio(bool mute)
        {
            _recorder.MuteSystemAudio(mute);
        }

        public void ShowWebcam(bool show, IntPtr handle)
        {
            _recorder.ShowWebcam(show, handle);
        }

        public void Pause(bool pause)
        {
            _recorder.Pause(pause);
        }

        private void RecorderStopped(object sender, RecorderStoppedEventArgs e)
        {
            // RecordingResult turns this Complete into Cancelled if the temp path is empty.
            _source.SetResult(new RecordingResult(RecordingResult.StopReason.Complete, e.TempFilePath));
        }

        private void RecorderCanceled(object sender, EventArgs e)
        {
            // With _restart true this is Restarting, otherwise Cancelled.
            var reason = _restart ? RecordingResult.StopReason.Restarting : RecordingResult.StopReason.Cancelled;
            _source.SetResult(new RecordingResult(reason));
        }

        /// <summary>
        /// The recorder is cancelled first; its cancel callback is detached before, so this
        /// session ends with the error, not as cancelled.
        /// </summary>
        private void RecorderError(object sender, RecorderErrorEventArgs e)
        {
            _recorder.RecorderCanceled -= RecorderCanceled;
            _recorder.Cancel();
            _source.SetResult(new RecordingResult(RecordingResult.StopReason.FatalError, null, e.Error));
        }
    }
}
