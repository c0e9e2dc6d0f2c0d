// Stand-in for the outside library LiteRecorderInterop: the native recorder engine and its file
// recovery. Encoding video is not rebuilt: while recording, the engine writes a plain-text log of
// the recording (area, devices, one line per second with the mute and webcam states) into a
// recovery file, and on Stop moves it to the path the recorder settings give (a temp .mp4 when they
// give none). A run that ends while recording leaves the recovery file for FileRecoveryInterop.
// Callbacks go to IVideoRecorderCallback from a worker thread, in order, as a native engine's do.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LiteRecorderInterfaces;

namespace LiteRecorderInterop
{
    public class RecorderEngine : IVideoRecorderActions
    {
        enum State { Idle, Initialized, Recording }

        readonly IVideoRecorderCallback _callback;
        readonly IRecorderSettings _settings;
        readonly object _gate = new object();
        Task _callbacks = Task.CompletedTask;
        State _state;
        Rect _area;
        StreamWriter _writer;
        string _recoveryFile;
        Timer _clock;
        LevelMeter _meter;
        readonly WebcamView _webcam = new WebcamView();
        TimeSpan _recorded;
        bool _paused, _micMuted, _systemAudioMuted, _webcamShown;

        public RecorderEngine(IVideoRecorderCallback callback, IRecorderSettings settings)
        {
            _callback = callback;
            _settings = settings;
        }

        public void Initialize(Rect recordingRect)
        {
            lock (_gate)
            {
                if (_state == State.Recording)
                {
                    Report(c => c.Error(VideoRecorderError.InvalidState, 0));
                    return;
                }
                if (recordingRect.IsEmpty || recordingRect.Width < 1 || recordingRect.Height < 1)
                {
                    Report(c => c.Error(VideoRecorderError.SizeOutOfBounds, 0));
                    return;
                }
                _area = recordingRect;
                _state = State.Initialized;
                Report(c => c.Initialized());
            }
        }

        public void Start()
        {
            lock (_gate)
            {
                if (_state != State.Initialized)
                {
                    Report(c => c.Error(VideoRecorderError.InvalidState, 0));
                    return;
                }
                try
                {
                    _recoveryFile = FileRecoveryInterop.NewRecoveryFile();
                    _writer = new StreamWriter(_recoveryFile) { AutoFlush = true };
                }
                catch (IOException)
                {
                    Report(c => c.Error(VideoRecorderError.CannotCreateVideoFile, 0));
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    Report(c => c.Error(VideoRecorderError.CannotCreateVideoFile, 0));
                    return;
                }
                _micMuted = _settings.MuteMicrophone;
                _systemAudioMuted = _settings.MuteSystemAudio;
                _webcamShown = _settings.RecordWebcam;
                _paused = false;
                _recorded = TimeSpan.Zero;
                _writer.WriteLine($"Recording of screen area {_area} (pixels), started {DateTime.Now:u}");
                _writer.WriteLine($"Microphone: {_settings.SelectedMicrophoneId}; webcam: {_settings.SelectedWebcamId}");
                if (int.TryParse(_settings.SelectedMicrophoneId, out var mic))
                    _meter = new LevelMeter(mic, level => Report(c => c.VolumeLevelUpdated(_micMuted || _paused ? 0 : level)));
                _clock = new Timer(Tick, null, 1000, 1000);
                _state = State.Recording;
                Report(c => c.Started());
            }
        }

        public void Pause(bool pause)
        {
            lock (_gate)
            {
                _paused = pause;
                _writer?.WriteLine(pause ? "Paused" : "Resumed");
            }
        }

        public void MuteMicrophone(bool mute)
        {
            lock (_gate)
                _micMuted = mute;
        }

        public void MuteSystemAudio(bool mute)
        {
            lock (_gate)
                _systemAudioMuted = mute;
        }

        /// <summary>Shows the webcam in the window (or stops showing it).</summary>
        public void ShowWebcam(bool show, IntPtr handle)
        {
            lock (_gate)
                _webcamShown = show;
            if (show && int.TryParse(_settings.SelectedWebcamId, out var driver))
                _webcam.Start(handle, driver);
            else
                _webcam.Stop();
        }

        public void Stop()
        {
            lock (_gate)
            {
                if (_state != State.Recording)
                {
                    Report(c => c.Error(VideoRecorderError.InvalidState, 0));
                    return;
                }
                _writer.WriteLine($"Stopped after {_recorded} recorded");
                EndRecording();
                var output = string.IsNullOrEmpty(_settings.TempFilePath)
                    ? Path.Combine(Path.GetTempPath(), $"Recording_{DateTime.Now:yyyyMMdd_HHmmss_fff}.mp4")
                    : _settings.TempFilePath;
                try
                {
                    if (File.Exists(output))
                        File.Delete(output);
                    File.Move(_recoveryFile, output);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
                {
                    Report(c => c.Error(VideoRecorderError.InvalidFileLocation, 0));
                    return;
                }
                Report(c => c.Stopped(output));
            }
        }

        public void Cancel()
        {
            lock (_gate)
            {
                if (_state == State.Recording)
                {
                    EndRecording();
                    File.Delete(_recoveryFile);
                }
                _state = State.Idle;
                Report(c => c.Canceled());
            }
        }

        void Tick(object unused)
        {
            lock (_gate)
            {
                if (_state != State.Recording || _paused)
                    return;
                _recorded += TimeSpan.FromSeconds(1);
                _writer.WriteLine($"{_recorded}: microphone {(_micMuted ? "muted" : "on")}, system audio {(_systemAudioMuted ? "muted" : "on")}, webcam {(_webcamShown ? "shown" : "off")}");
            }
        }

        void EndRecording()
        {
            _clock.Dispose();
            _meter?.Dispose();
            _meter = null;
            _writer.Dispose();
            _writer = null;
            _webcam.Stop();
            _state = State.Idle;
        }

        /// <summary>Queues a callback; callbacks run one after another off the caller's thread.</summary>
        void Report(Action<IVideoRecorderCallback> callback)
        {
            lock (_gate)
                _callbacks = _callbacks.ContinueWith(t => callback(_callback), TaskScheduler.Default);
        }
    }

    /// <summary>The recordings an interrupted run left in the engine's recovery folder, oldest first.</summary>
    public class FileRecoveryInterop : IFileRecoveryInterop
    {
        const string Pattern = "*.recording";
        static string _inProgress;

        static string Folder => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LiteRecorderInterop", "Recovery");

        /// <summary>A new file for the recording that starts now.</summary>
        internal static string NewRecoveryFile()
        {
            Directory.CreateDirectory(Folder);
            _inProgress = Path.Combine(Folder, $"{DateTime.Now:yyyyMMdd_HHmmss_fff}.recording");
            return _inProgress;
        }

        public bool RecoverableFileExists => Oldest() != null;

        /// <summary>Copies the oldest leftover recording to a temp .mp4 and returns its path.</summary>
        public string RestoreFile()
        {
            var source = Oldest() ?? throw new InvalidOperationException("There is no recording to recover.");
            var restored = Path.Combine(Path.GetTempPath(), $"Recovered_{Path.GetFileNameWithoutExtension(source)}.mp4");
            File.Copy(source, restored, true);
            return restored;
        }

        /// <summary>Deletes the files of the oldest leftover recording (the one RestoreFile restores).</summary>
        public void DeleteRecoveryFiles()
        {
            var oldest = Oldest();
            if (oldest != null)
                File.Delete(oldest);
        }

        static string Oldest()
        {
            if (!Directory.Exists(Folder))
                return null;
            var files = Directory.GetFiles(Folder, Pattern);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var file in files)
            {
                if (!string.Equals(file, _inProgress, StringComparison.OrdinalIgnoreCase))
                    return file;
            }
            return null;
        }
    }
}
