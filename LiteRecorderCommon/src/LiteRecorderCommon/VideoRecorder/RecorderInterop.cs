/*
 * Bridges the native recorder and the rest of the app in two layers. RecorderInteropEvents
 * receives the recorder's callbacks. It passes each one to ThreadUtils.InvokeOnUiThread and raises
 * a matching event with event args built from the callback's values. RecorderInterop subscribes to
 * those events in its constructor, updates its State, and then re-raises each event with itself as
 * sender. Its command methods go straight to IVideoRecorderActions. State therefore changes only
 * when a callback comes back, never when a command is issued.
 */
using System;
using System.Windows;
using LiteRecorderInterfaces;
using SnagitLite.Utilities;

namespace LiteRecorderCommon.VideoRecorder
{
    public class RecorderErrorEventArgs : EventArgs
    {
        /// <summary>
        /// camError defaults to 0 for errors that carry no camera-specific code.
        /// </summary>
        public RecorderErrorEventArgs(VideoRecorderError error, int camError = 0)
        {
            Error = error;
            CamError = camError;
        }
        public VideoRecorderError Error { get; }
        public int CamError { get; }
    }

    public class RecorderStoppedEventArgs : EventArgs
    {
        public string TempFilePath { get; }
        public RecorderStoppedEventArgs( string tempFilePath)
        {
            TempFilePath = tempFilePath;
        }
    }

    internal class RecorderInterop : IVideoRecorderInterop
    {
        private readonly IVideoRecorderActions _recorderActions;

        public event EventHandler RecorderCanceled;
        public event EventHandler RecorderStarted;
        public event EventHandler<RecorderStoppedEventArgs> RecorderStopped;
        public event EventHandler RecorderInitialized;
        public event EventHandler<RecorderErrorEventArgs> RecorderError;
        public event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
        public event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged;

        /// <summary>
        /// These subscriptions are made once and never removed, so this object stays attached to
        /// the callback events for as long as they exist.
        /// </summary>
        public RecorderInterop(IVideoRecorderActions actions, IVideoRecorderCallbackEvents events)
        {
            _recorderActions = actions;

            events.RecorderStarted += OnRecorderStarted;
            events.RecorderCanceled += OnRecorderCanceled;
            events.RecorderStopped += OnRecorderStopped;
            events.RecorderInitialized += OnRecorderInitialized;
            events.RecorderError += OnRecorderError;
            // Volume and system audio levels are passed through with this object as sender and do
            // not change State.
            events.VolumeLevelChanged += (sender, args) => { VolumeLevelChanged?.Invoke(this, args); };
            events.SystemAudioLevelChanged += (sender, args) => { SystemAudioLevelChanged?.Invoke(this, args); };
        }

        private void OnRecorderStarted(object sender, EventArgs args)
        {
            // State is set before the event is raised, so a handler that reads State already sees
            // Recording.
            State = RecorderState.Recording;
            RecorderStarted?.Invoke(this, args);
        }

        private void OnRecorderCanceled(object sender, EventArgs args)
        {
            State = RecorderState.Idle;
            RecorderCanceled?.Invoke(this, args);
        }

        private void OnRecorderStopped(object sender, RecorderStoppedEventArgs args)
        {
            // Stop, cancel and error all return State to Idle. Only the start and initialize
            // callbacks move it elsewhere.
            State = RecorderState.Idle;
            RecorderStopped?.Invoke(this, args);
        }

        private void OnRecorderInitialized(object sender, EventArgs args)
        {
            State = RecorderState.Initialized;
            RecorderInitialized?.Invoke(this, args);
        }

        private void OnRecorderError(object sender, RecorderErrorEventArgs args)
        {
            State = RecorderState.Idle;
            RecorderError?.Invoke(this, args);
        }

        /// <summary>
        /// Holds RecorderState's default value until the first callback arrives.
        /// </summary>
        public RecorderState State { get; private set; }

        /// <summary>
        /// The command methods only forward to the recorder actions. For example, Cancel leaves
        /// State unchanged until the Canceled callback sets it to Idle.
        /// </summary>
        public void Cancel()
        {
            _recorderActions.Cancel();
        }
        
        public void Initialize(Rect recordingRect)
        {
            _recorderActions.Initialize(recordingRect);
        }

        public void Start()
        {
            _recorderActions.Start();
        }

        public void MuteMicrophone(bool mute)
        {
            _recorderActions.MuteMicrophone(mute);
        }

        public void MuteSystemAudio(bool mute)
        {
            _recorderActions.MuteSystemAudio(mute);
        }

        public void Pause(bool pause)
        {
            _recorderActions.Pause(pause);
        }

        public void Stop()
        {
            _recorderActions.Stop();
        }

        public void ShowWebcam(bool show, IntPtr handle)
        {
            _recorderActions.ShowWebcam(show, handle);
        }        
    }

    /// <summary>
    /// Implements the callback interface the recorder calls and turns each call into a .NET event.
    /// The raising is done through ThreadUtils.InvokeOnUiThread rather than directly on the
    /// caller's thread.
    /// </summary>
    internal class RecorderInteropEvents : IVideoRecorderCallbackEvents, IVideoRecorderCallback
    {
        private readonly ILogger _log;
        public event EventHandler RecorderCanceled;
        public event EventHandler RecorderStarted;
        public event EventHandler<RecorderStoppedEventArgs> RecorderStopped;
        public event EventHandler RecorderInitialized;
        public event EventHandler<RecorderErrorEventArgs> RecorderError;
        public event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
        public event EventHandler<VolumeLevelEventArgs> SystemAudioLevelChanged;

        public RecorderInteropEvents(ILogger log)
        {
            _log = log;
        }

        public void Canceled()
        {
            ThreadUtils.InvokeOnUiThread(() => RecorderCanceled?.Invoke(this, EventArgs.Empty));
        }

        public void Started()
        {
            ThreadUtils.InvokeOnUiThread(() => RecorderStarted?.Invoke(this, EventArgs.Empty));
        }

        public void Stopped(string tempFilePath)
        {
            ThreadUtils.InvokeOnUiThread(() => RecorderStopped?.Invoke(this, new RecorderStoppedEventArgs(tempFilePath)));
        }

        public void Initialized()
        {
            ThreadUtils.InvokeOnUiThread(() => RecorderInitialized?.Invoke(this, EventArgs.Empty));
        }

        public void Error(VideoRecorderError error, int camError)
        {
            ThreadUtils.InvokeOnUiThread(() =>
            {
                // The error and camera error code are logged inside the same delegate, just before
                // the event is raised.
                _log.Log(LogCategory.Error, $"IVideoRecorderCallback.Error - Error = {error} : CamError = {camError}");
                RecorderError?.Invoke(this, new RecorderErrorEventArgs(error, camError));
            });
        }

        public void VolumeLevelUpdated(int volumeLevel)
        {
            // The raw volume level integer is copied into the event args unchanged.
            ThreadUtils.InvokeOnUiThread(() => VolumeLevelChanged?.Invoke(this, new VolumeLevelEventArgs { VolumeLevel = volumeLevel }));
        }

        public void SystemAudioLevelUpdated(int volumeLevel)
        {
            ThreadUtils.InvokeOnUiThread(() => SystemAudioLevelChanged?.Invoke(this, new VolumeLevelEventArgs { VolumeLevel = volumeLevel }));
        }
    }
}
