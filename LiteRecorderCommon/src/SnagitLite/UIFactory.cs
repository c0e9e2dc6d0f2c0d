using System.Windows;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.VideoRecorder.Webcam;
using RecorderUI;
using SnagitLite.PreviewRecording;
using SnagitLite.Settings;
using SnagitLite.SignIn;

namespace SnagitLite
{
    /// <summary>
    /// Makes a new window on every call.
    /// </summary>
    public class UIFactory : IUIFactory
    {
        public IRecordingWindow CreateRecordingWindow() => new RecordingWindow();

        public IPreviewCaptureWindow CreatePreviewRecordingWindow() => new PreviewRecordingWindow();

        public IPreviewImageWindow CreatePreviewImageWindow() => new PreviewImageWindow();

        public ICaptureWindow CreateCaptureWindow() => new CaptureWindow();

        public IHudWindow CreateHudWindow() => new HudWindow();

        public IPreferencesDialog CreatePreferencesDialog() => new PreferencesDialog();

        public ISpinnerOverlay CreateSpinnerOverlay() => new SpinnerOverlayWindow();

        public ICameraPreviewWindow CreateRecordingCamPreviewWindow() => new CameraPreviewWindow();

        public Window CreateAboutDialog(Window owner) => new AboutWindow { Owner = owner };

        public ISignInWindow CreateSignInWindow() => new SignInWindow();

        public IDestinationPickerMenu CreateDestinationPicker() => new DestinationPickerMenu();
    }
}
