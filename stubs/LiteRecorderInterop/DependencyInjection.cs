// Stand-in for the outside library LiteRecorderInterop (the native recorder engine): registers the
// engine, the device lists and level meter, the webcam preview and the file recovery in the
// process-wide container, and checks for the system's media components.
using System;
using System.IO;
using LiteRecorderInterfaces;
using LiteRecorderInterfaces.AVDevices;
using LiteRecorderInterfaces.WebcamPreview;
using TechSmith.DependencyInjection;

namespace LiteRecorderInterop
{
    public class DependencyInjection : IDisposable
    {
        AVDeviceProvider _devices;
        DeviceListener _listener;
        CameraPreviewInterop _preview;

        /// <summary>Registers through Dependency.DependencyContainer, which must be set first.</summary>
        public void Initialize()
        {
            var container = Dependency.DependencyContainer;
            _devices = new AVDeviceProvider();
            _listener = new DeviceListener();
            _preview = new CameraPreviewInterop();
            container.RegisterInstance<IAVDeviceProvider>(_devices);
            container.RegisterInstance<IDeviceListener>(_listener);
            container.RegisterInstance<ICameraPreviewInterop>(_preview);
            container.RegisterInstance<IFileRecoveryInterop>(new FileRecoveryInterop());
            // The engine gets the app's IVideoRecorderCallback and IRecorderSettings from the container.
            container.RegisterType<IVideoRecorderActions, RecorderEngine>();
        }

        /// <summary>Stops the level meter, the webcam preview and the device watch.</summary>
        public void Dispose()
        {
            _listener?.Stop();
            _preview?.Stop();
            _devices?.Dispose();
        }
    }

    /// <summary>Whether the system's media components (Media Foundation) are installed.</summary>
    public class MFAvailabilityChecker
    {
        public bool IsAvailable()
        {
            var system = Environment.SystemDirectory;
            return !string.IsNullOrEmpty(system) && File.Exists(Path.Combine(system, "mfplat.dll"));
        }
    }
}
