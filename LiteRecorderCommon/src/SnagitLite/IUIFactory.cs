/*
 * One factory for the recording, HUD, preview, capture, preferences, sign-in, camera and
 * destination-picker windows, each returned behind an interface.
 */
namespace SnagitLite
{
    using LiteRecorderCommon.DestinationPicker;
    using PreviewRecording;
    using RecorderUI;
    using Settings;
    using SignIn;
    using LiteRecorderCommon.VideoRecorder.Webcam;
    using System.Windows;

    public interface IUIFactory
    {
        IRecordingWindow CreateRecordingWindow();
        IPreviewCaptureWindow CreatePreviewRecordingWindow();
        IPreviewImageWindow CreatePreviewImageWindow();
        ICaptureWindow CreateCaptureWindow();
        IHudWindow CreateHudWindow();
        IPreferencesDialog CreatePreferencesDialog();
        ISpinnerOverlay CreateSpinnerOverlay();
        ICameraPreviewWindow CreateRecordingCamPreviewWindow();
        /// <summary>
        /// The only creator here that takes an owner and returns a plain Window.
        /// </summary>
        Window CreateAboutDialog(Window owner);
        ISignInWindow CreateSignInWindow();
        IDestinationPickerMenu CreateDestinationPicker();
    }
}
