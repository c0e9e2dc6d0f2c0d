/*
 * Holds the options for one recording: area, audio, microphone, webcam and picture-in-picture
 * placement. The area is stored once, in pixels, in RecordingArea. RecordingAreaPoints converts
 * between points and pixels on every read and write.
 */
using System.Windows;
using LiteRecorderInterfaces;
using LiteRecorderInterfaces.AVDevices;
using RecorderUI;
using Selection;
using SnagitLite.Utilities;
using ObsaDex.Win32;

namespace LiteRecorderCommon.VideoRecorder
{
    public class RecorderSettings : IRecorderSettings
    {
        public Rect RecordingArea { get; set; } = new Rect();

        public Rect RecordingAreaPoints
        {
            get
            {
                // Converts the stored pixel rectangle to points on every read, so the two
                // properties never disagree.
                return ScaleUI.ConvertPixelsToPoints(RecordingArea);
            }
            set
            {
                // The incoming point rectangle is converted to pixels in place and only the pixel
                // value is stored.
                SafeScaleUI.ConvertPointsToPixels(ref value);
                RecordingArea = value;
            }
        }

        public bool EnableCountdown { get; set; } = false;
        public bool MuteSystemAudio { get; set; } = false;
        public bool EnableMicrophone { get; set; } = false;
        public bool MuteMicrophone { get; set; } = false;
        public AVDevice SelectedMicrophone { get; set; }
        public bool CaptureCursor { get; set; }

        /// <summary>
        /// Gives an empty string rather than null when no microphone is selected. SelectedWebcamId
        /// does the same for the webcam.
        /// </summary>
        public string SelectedMicrophoneId => SelectedMicrophone?.Id ?? string.Empty;
        
        public bool EnableWebcam { get; set; } = false;
        public bool RecordWebcam { get; set; } = false;
        public bool FullScreenWebcam { get; set; } = false;
        public AVDevice SelectedWebcam { get; set; }

        public string SelectedWebcamId => SelectedWebcam?.Id ?? string.Empty;

        public SelectionType SelectionType { get; set; }

        public string TempFilePath { get; set; } = string.Empty;

        public PipPlacement PipPlacement { get; set; } = PipPlacement.BottomRight;
        public double PipScale { get; set; } = 0.25;
    }
}
