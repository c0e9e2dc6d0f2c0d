/*
 * Defines the data exchanged with a script target over WCF: a ScriptSetup object goes to the
 * ScriptSetup operation, and ScriptStep objects, each naming one ScriptAction, go to ExecuteStep.
 * WCFServiceConfig builds the named-pipe address where the target is reached. CaptureRect holds a
 * rectangle as integers and converts to and from a WPF Rect.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ServiceModel;
using System.Runtime.CompilerServices;

namespace AutomatedTestInterfaces
{
    public class CaptureRect
    {
        public CaptureRect(){ }
        /// <summary>
        /// Assigns through the Rect property, so this constructor truncates fractional values
        /// exactly as the setter does.
        /// </summary>
        public CaptureRect(Rect rect) => Rect = rect;
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// The getter builds a new Rect from the four integers on every read. The setter casts each
        /// double to int, which truncates toward zero: an X of 10.7 becomes 10 and -0.5 becomes 0,
        /// so a round trip can lose the fractional part.
        /// </summary>
        public Rect Rect
        { 
            get => new Rect(OriginX, OriginY, Width, Height); 
            set
            { 
                OriginX = (int)value.X;
                OriginY = (int)value.Y;
                Width = (int)value.Width;
                Height = (int)value.Height;
            }
        }
    }

    public class ScriptSetup
    {
        public string Name { get; set; }
        public string OutputPath { get; set; }
        public bool CaptureCursor { get; set; }
        public bool ScaleTo1080p { get; set; }
        public bool UseHwEncoding { get; set; }
        public bool MuteDeviceAudioAtStart { get; set; }
        public bool MuteSystemAudioAtStart { get; set; }
        public bool RecordCameraAtStart { get; set; }
        public int TargetFps { get; set; }
        public int Quality { get; set; }
        public int AudioDeviceIndex { get; set; }
        public int CameraDeviceIndex { get; set; }
        public bool SetUseGPU { get; set; }
        public int SetCaptureEngine { get; set; }
        public CaptureRect CaptureRect { get; set; }
        public bool RecordScreenH264 { get; set; }
        public bool RecordScreen { get; set; }
        public PipPosition PipPosition { get; set; }
        public double PipScale { get; set; }
        /// <summary>
        /// The only property here with an initializer, so a newly constructed setup has
        /// FullScreenCamera true while every other bool starts false.
        /// </summary>
        public bool FullScreenCamera { get; set; } = true;
    }

    public enum ScriptAction
    {
        Pause,
        Resume,
        Stop,
        Restart,
        CameraOn,
        CameraOff,
        MuteSysAudio,
        UnmuteSysAudio,
        MuteDeviceAudio,
        UnmuteDeviceAudio,
        OpenVideo,
        OpenVideoWMP,
        CloseVideo,
        Start,
        GetCaptureEngine,
        GetUsingHardware,
    }

    public class ScriptStep
    {
        public ScriptAction Action { get; set; }
        public string Location { get; set; }
        public int Time { get; set; }
    }

    public enum VideoProperty
    {
        AudioStreamCount,
        VideoStreamCount,
        SilentDuringSysAudioMute
    }

    public static class WCFServiceConfig
    {
        public static string BaseAddress => "net.pipe://localhost/22CCC3B4-6168-493A-88EE-05A2FBC8B619";
        public static string ServiceAddress => "ScriptTarget";
        /// <summary>
        /// Joins the two parts with a slash, giving BaseAddress followed by "/ScriptTarget".
        /// </summary>
        public static string EndpointAddress => string.Join("/", BaseAddress, ServiceAddress);
    }

    [ServiceContract]
    public interface IScriptTarget
    {
        [OperationContract]
        string GetName();
        
        [OperationContract]
        ICollection<KeyValuePair<VideoProperty, string>> GetExpectedProperties(ScriptSetup setup);

        [OperationContract]
        int GetCaptureEngine();

        [OperationContract]
        bool GetUsingHardware();

        [OperationContract]
        bool ScriptSetup(ScriptSetup setup);

        [OperationContract]
        bool ExecuteStep(ScriptStep step);

    }

    public enum PipPosition
    { 
       TopLeft,
       TopRight,
       BottomLeft,
       BottomRight,
    }
}
