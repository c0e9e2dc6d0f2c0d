/*
 * Maps RecorderSettings to and from persisted settings. Devices are saved by name and, on load,
 * matched by name among the devices present then, falling back to the system default. System audio
 * is stored inverted as a record flag. Microphone muting and webcam recording depend on whether
 * the chosen device has an Id.
 */
using LiteRecorderInterfaces.AVDevices;
using RecorderUI;
using SnagitLite;
using SnagitLite.Settings;
using Selection;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.VideoRecorder;
using System.Linq;

namespace LiteRecorderCommon
{
    public class RecorderSettingsStore : IRecorderSettingsStore
    {
        ISettings _settings;
        IAVDeviceProvider _devices;
        IAppConfig _appConfig;

        public RecorderSettingsStore(ISettings settings, IAVDeviceProvider deviceProvider, IAppConfig config)
        {
            _settings = settings;
            _devices = deviceProvider;
            _appConfig = config;
        }

        public void SaveSettings(RecorderSettings recorderSettings)
        {
            // A missing device is saved as an empty string, which LoadSettings treats as no saved
            // choice and replaces with the default device.
            _settings.Set(Setting.MicSelection, recorderSettings.SelectedMicrophone?.Name ?? string.Empty);
            _settings.Set(Setting.CamSelection, recorderSettings.SelectedWebcam?.Name ?? string.Empty);
            _settings.Set(Setting.RecordSystemAudio, !recorderSettings.MuteSystemAudio);
            _settings.Set(Setting.MicMuted, recorderSettings.MuteMicrophone);
            _settings.Set(Setting.RecordCamera, recorderSettings.RecordWebcam);
            _settings.Set(Setting.FullScreenWebcam, recorderSettings.FullScreenWebcam);
            _settings.Set(Setting.PipPlacement, recorderSettings.PipPlacement);
            _settings.Set(Setting.PipScale, recorderSettings.PipScale);
        }

        public void LoadSettings(RecorderSettings recorderSettings)
        {
            // These three values are never read from saved settings: every load forces fullscreen
            // selection and cursor capture and takes the countdown from app config.
            recorderSettings.SelectionType = SelectionType.Fullscreen;
            recorderSettings.CaptureCursor = true;
            recorderSettings.EnableCountdown = _appConfig.EnableCountdownDefault;

            var micName = _settings.Get<string>(Setting.MicSelection);

            if (!string.IsNullOrEmpty(micName))
            {
                // The first device with the saved name wins; if none matches, this is null and the
                // default device is used below.
                recorderSettings.SelectedMicrophone = _devices
                    .GetDevices(AVDeviceType.Microphone)
                    .FirstOrDefault(m => m?.Name == micName);
            }

            recorderSettings.SelectedMicrophone = recorderSettings.SelectedMicrophone ?? _devices.GetDefaultDevice(AVDeviceType.Microphone);
            // The microphone is forced muted when the saved flag is set or the chosen microphone
            // has no Id, which includes having no microphone at all.
            recorderSettings.MuteMicrophone = _settings.Get<bool>(Setting.MicMuted) || recorderSettings.SelectedMicrophone?.Id == null;

            var camName = _settings.Get<string>(Setting.CamSelection);

            if (!string.IsNullOrEmpty(camName))
            {
                recorderSettings.SelectedWebcam = _devices
                    .GetDevices(AVDeviceType.Camera)
                    .FirstOrDefault(c => c?.Name == camName);
            }

            recorderSettings.SelectedWebcam = recorderSettings.SelectedWebcam ?? _devices.GetDefaultDevice(AVDeviceType.Camera);
            // Webcam recording is on only when it was saved on and the chosen camera has an Id.
            recorderSettings.RecordWebcam = _settings.Get<bool>(Setting.RecordCamera) && recorderSettings.SelectedWebcam?.Id != null;
            // Saved as RecordSystemAudio, so the value is negated here and again in SaveSettings.
            recorderSettings.MuteSystemAudio = !_settings.Get<bool>(Setting.RecordSystemAudio);
            recorderSettings.FullScreenWebcam = _settings.Get<bool>(Setting.FullScreenWebcam);
            recorderSettings.PipPlacement = _settings.Get<PipPlacement>(Setting.PipPlacement);
            recorderSettings.PipScale = _settings.Get<double>(Setting.PipScale);
        }
    }
}
