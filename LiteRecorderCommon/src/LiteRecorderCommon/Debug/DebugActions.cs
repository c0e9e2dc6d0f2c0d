/*
 * Holds debug actions that deliberately throw exceptions, either at once or from inside the
 * recorder's started event, so that crash handling in those two paths can be triggered on demand.
 */
namespace LiteRecorderCommon.Debug
{
    using LiteRecorderInterfaces.AVDevices;
    using VideoRecorder;
    using System;
    using System.Windows;

    public class DebugActions : IDebugOptions
    {
        private readonly IAVDeviceProvider _deviceProvider;
        private readonly IVideoRecorderInterop _recorderInterop;

        public DebugActions(IAVDeviceProvider deviceProvider, IVideoRecorderInterop recorderInterop)
        {
            _deviceProvider = deviceProvider;
            _recorderInterop = recorderInterop;
        }

        /// <summary>
        /// Throws straight away with a bare Exception, whatever the state of the device provider.
        /// </summary>
        public void CrashDeviceEnumeration()
        {
            throw new Exception();
        }

        public void CrashRecording()
        {
            // A fixed 100 by 100 area at the screen origin is enough to get the recorder to the
            // point where it starts.
            _recorderInterop.Initialize(new Rect(0, 0, 100, 100));
            // The throwing handler must be attached before Start, or the started event could be
            // raised with nothing subscribed to throw.
            _recorderInterop.RecorderStarted += (obj, args) => { throw new Exception(); };
            _recorderInterop.Start();
        }
    }
}
