// Stand-in for the outside library LiteRecorderInterfaces: the contracts between the app and its
// native recorder engine (actions, callbacks, settings, file recovery) and the logger.
using System;
using System.Windows;

namespace LiteRecorderInterfaces
{
    [Flags]
    public enum LogCategory
    {
        Error = 1,
        Information = 2,
        All = Error | Information,
    }

    public interface ILogger
    {
        void Log(string message);
        void Log(LogCategory category, string message);
    }

    /// <summary>The engine's result codes; None (the default) means no error.</summary>
    public enum VideoRecorderError
    {
        None,
        Success,
        SizeOutOfBounds,
        InvalidState,
        NoMicOrAudioSamples,
        NoMicSamples,
        NoAudioSamples,
        NoScreenSamples,
        NoWebcamSamples,
        NoSamples,
        OutOfMemory,
        CannotCreateVideoFile,
        ResourceAllocationError,
        InvalidFileLocation,
        DeviceInUse,
        ReEncodingFailed,
        InvalidAudioFormat,
        SystemAudioNotFound,
        RenderingException,
        LowDiskSpace,
    }

    public class VolumeLevelEventArgs : EventArgs
    {
        /// <summary>0 (silence) to 100.</summary>
        public int VolumeLevel { get; set; }
    }

    /// <summary>What the app asks of the recorder engine.</summary>
    public interface IVideoRecorderActions
    {
        void Initialize(Rect recordingRect);
        void Start();
        void Pause(bool pause);
        void Stop();
        void Cancel();
        void MuteMicrophone(bool mute);
        void MuteSystemAudio(bool mute);
        void ShowWebcam(bool show, IntPtr handle);
    }

    /// <summary>How the recorder engine reports back to the app.</summary>
    public interface IVideoRecorderCallback
    {
        void Initialized();
        void Started();
        void Stopped(string tempFilePath);
        void Canceled();
        void Error(VideoRecorderError error, int camError);
        void VolumeLevelUpdated(int volumeLevel);
        void SystemAudioLevelUpdated(int volumeLevel);
    }

    /// <summary>The recording settings the engine reads (areas in screen pixels).</summary>
    public interface IRecorderSettings
    {
        Rect RecordingArea { get; }
        bool MuteMicrophone { get; }
        bool MuteSystemAudio { get; }
        string SelectedMicrophoneId { get; }
        string SelectedWebcamId { get; }
        bool RecordWebcam { get; }
        /// <summary>Where the finished recording goes; empty lets the engine choose a temp file.</summary>
        string TempFilePath { get; }
    }

    /// <summary>Recordings that an interrupted run left behind.</summary>
    public interface IFileRecoveryInterop
    {
        bool RecoverableFileExists { get; }
        /// <summary>Restores the oldest leftover recording and returns the path of the restored file.</summary>
        string RestoreFile();
        void DeleteRecoveryFiles();
    }
}

namespace LiteRecorderInterfaces.AVDevices
{
    using System.Collections.Generic;

    public class AVDevice
    {
        public AVDevice(string id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>Null for a device the engine cannot use.</summary>
        public string Id { get; }
        public string Name { get; }

        public override bool Equals(object obj) => obj is AVDevice other && other.Id == Id && other.Name == Name;

        public override int GetHashCode() => (Id ?? string.Empty).GetHashCode() ^ (Name ?? string.Empty).GetHashCode();
    }

    /// <summary>Two names for each kind of device: Audio is Microphone, Video is Camera.</summary>
    public enum AVDeviceType
    {
        Audio,
        Video,
        Microphone = Audio,
        Camera = Video,
    }

    public class AVDeviceChangedEventArgs : EventArgs
    {
        public AVDeviceChangedEventArgs(AVDevice device)
        {
            Device = device;
        }

        public AVDevice Device { get; }
    }

    public interface IAVDeviceProvider
    {
        List<AVDevice> GetDevices(AVDeviceType type);
        AVDevice GetDefaultDevice(AVDeviceType type);
        event EventHandler<AVDeviceChangedEventArgs> AudioDeviceAdded;
        event EventHandler<AVDeviceChangedEventArgs> AudioDeviceRemoved;
        event EventHandler<AVDeviceChangedEventArgs> VideoDeviceAdded;
        event EventHandler<AVDeviceChangedEventArgs> VideoDeviceRemoved;
    }

    /// <summary>Level meter of one microphone, by its index in the audio device list.</summary>
    public interface IDeviceListener
    {
        void Start(int deviceIndex);
        void Stop();
        event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;
    }
}

namespace LiteRecorderInterfaces.WebcamPreview
{
    public class CameraPreviewHandle
    {
        public string DeviceId { get; set; }
        /// <summary>The window the preview is drawn into.</summary>
        public IntPtr Handle { get; set; }
    }

    public interface ICameraPreviewInterop
    {
        /// <summary>True when the preview of the device started in the window.</summary>
        bool StartWebcam(CameraPreviewHandle handle, int width, int height);
        void Stop();
    }
}

namespace LiteRecorderInterfaces.Controls
{
    /// <summary>The upload server plugin's upload-limit dialog (the app looks for it by name).</summary>
    public class VideoUploadLimitWindow : Window
    {
    }
}
