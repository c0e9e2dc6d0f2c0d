// Stand-in for the outside library LiteRecorderInterop: the device lists (microphones from the
// system's wave-in devices, webcams from its video capture drivers), watched for devices coming and
// going; the microphone level meter; the webcam preview drawn by the system's capture window.
// Where the system calls are missing (not Windows), the lists are empty and nothing is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using LiteRecorderInterfaces;
using LiteRecorderInterfaces.AVDevices;
using LiteRecorderInterfaces.WebcamPreview;

namespace LiteRecorderInterop
{
    /// <summary>Device ids are the system's device indexes. The first device is the default.</summary>
    public class AVDeviceProvider : IAVDeviceProvider, IDisposable
    {
        readonly DispatcherTimer _watch = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        List<AVDevice> _audio, _video;

        public event EventHandler<AVDeviceChangedEventArgs> AudioDeviceAdded;
        public event EventHandler<AVDeviceChangedEventArgs> AudioDeviceRemoved;
        public event EventHandler<AVDeviceChangedEventArgs> VideoDeviceAdded;
        public event EventHandler<AVDeviceChangedEventArgs> VideoDeviceRemoved;

        public AVDeviceProvider()
        {
            _audio = Native.Microphones();
            _video = Native.Webcams();
            _watch.Tick += (s, e) => Refresh();
            _watch.Start();
        }

        public List<AVDevice> GetDevices(AVDeviceType type) => new List<AVDevice>(type == AVDeviceType.Audio ? _audio : _video);

        public AVDevice GetDefaultDevice(AVDeviceType type) => GetDevices(type).FirstOrDefault();

        public void Dispose() => _watch.Stop();

        void Refresh()
        {
            _audio = Compare(_audio, Native.Microphones(), AudioDeviceAdded, AudioDeviceRemoved);
            _video = Compare(_video, Native.Webcams(), VideoDeviceAdded, VideoDeviceRemoved);
        }

        List<AVDevice> Compare(List<AVDevice> old, List<AVDevice> now,
            EventHandler<AVDeviceChangedEventArgs> added, EventHandler<AVDeviceChangedEventArgs> removed)
        {
            foreach (var device in old.Except(now).ToList())
                removed?.Invoke(this, new AVDeviceChangedEventArgs(device));
            foreach (var device in now.Except(old).ToList())
                added?.Invoke(this, new AVDeviceChangedEventArgs(device));
            return now;
        }
    }

    /// <summary>Reports the level of one microphone on the thread that started it.</summary>
    public class DeviceListener : IDeviceListener
    {
        LevelMeter _meter;

        public event EventHandler<VolumeLevelEventArgs> VolumeLevelChanged;

        public void Start(int deviceIndex)
        {
            Stop();
            var context = SynchronizationContext.Current;
            _meter = new LevelMeter(deviceIndex, level =>
            {
                void Raise(object unused) => VolumeLevelChanged?.Invoke(this, new VolumeLevelEventArgs { VolumeLevel = level });
                if (context != null)
                    context.Post(Raise, null);
                else
                    Raise(null);
            });
        }

        public void Stop()
        {
            _meter?.Dispose();
            _meter = null;
        }
    }

    public class CameraPreviewInterop : ICameraPreviewInterop
    {
        readonly WebcamView _view = new WebcamView();

        public bool StartWebcam(CameraPreviewHandle handle, int width, int height)
            => int.TryParse(handle?.DeviceId, out var driver) && _view.Start(handle.Handle, driver);

        public void Stop() => _view.Stop();
    }

    /// <summary>
    /// The peak level (0-100) of a wave-in device, read ten times a second from 8 kHz 16-bit mono
    /// buffers the device fills.
    /// </summary>
    sealed class LevelMeter : IDisposable
    {
        const int BufferBytes = 1600;
        readonly object _gate = new object();
        readonly Action<int> _report;
        readonly IntPtr[] _headers = new IntPtr[2];
        readonly int _headerSize = Marshal.SizeOf(typeof(Native.WAVEHDR));
        IntPtr _device;
        Timer _timer;

        public LevelMeter(int deviceIndex, Action<int> report)
        {
            _report = report;
            var format = new Native.WAVEFORMATEX { wFormatTag = 1, nChannels = 1, nSamplesPerSec = 8000, nAvgBytesPerSec = 16000, nBlockAlign = 2, wBitsPerSample = 16 };
            try
            {
                if (Native.waveInOpen(out _device, deviceIndex, ref format, IntPtr.Zero, IntPtr.Zero, 0) != 0)
                {
                    _device = IntPtr.Zero;
                    return;
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return;
            }
            for (int i = 0; i < _headers.Length; i++)
            {
                _headers[i] = Marshal.AllocHGlobal(_headerSize);
                var header = new Native.WAVEHDR { lpData = Marshal.AllocHGlobal(BufferBytes), dwBufferLength = BufferBytes };
                Marshal.StructureToPtr(header, _headers[i], false);
                Native.waveInPrepareHeader(_device, _headers[i], _headerSize);
                Native.waveInAddBuffer(_device, _headers[i], _headerSize);
            }
            Native.waveInStart(_device);
            _timer = new Timer(Poll, null, 100, 100);
        }

        void Poll(object unused)
        {
            lock (_gate)
            {
                if (_device == IntPtr.Zero)
                    return;
                foreach (var pointer in _headers)
                {
                    var header = (Native.WAVEHDR)Marshal.PtrToStructure(pointer, typeof(Native.WAVEHDR));
                    if ((header.dwFlags & Native.WHDR_DONE) == 0)
                        continue;
                    int peak = 0;
                    for (int i = 0; i + 1 < header.dwBytesRecorded; i += 2)
                        peak = Math.Max(peak, Math.Abs((int)Marshal.ReadInt16(header.lpData, i)));
                    _report(peak * 100 / 32768);
                    Marshal.WriteInt32(pointer, (int)Marshal.OffsetOf(typeof(Native.WAVEHDR), "dwFlags"), header.dwFlags & ~Native.WHDR_DONE);
                    Native.waveInAddBuffer(_device, pointer, _headerSize);
                }
            }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _timer?.Dispose();
                if (_device == IntPtr.Zero)
                    return;
                Native.waveInReset(_device);
                foreach (var pointer in _headers)
                {
                    Native.waveInUnprepareHeader(_device, pointer, _headerSize);
                    var header = (Native.WAVEHDR)Marshal.PtrToStructure(pointer, typeof(Native.WAVEHDR));
                    Marshal.FreeHGlobal(header.lpData);
                    Marshal.FreeHGlobal(pointer);
                }
                Native.waveInClose(_device);
                _device = IntPtr.Zero;
            }
        }
    }

    /// <summary>The system's video capture window, drawing a capture driver's preview into a window.</summary>
    sealed class WebcamView
    {
        IntPtr _capture;

        public bool Start(IntPtr parent, int driver)
        {
            Stop();
            try
            {
                Native.GetClientRect(parent, out var client);
                _capture = Native.capCreateCaptureWindow("Webcam", Native.WS_CHILD | Native.WS_VISIBLE, 0, 0,
                    client.Right - client.Left, client.Bottom - client.Top, parent, 0);
                if (_capture == IntPtr.Zero)
                    return false;
                if (Native.SendMessage(_capture, Native.WM_CAP_DRIVER_CONNECT, (IntPtr)driver, IntPtr.Zero) == IntPtr.Zero)
                {
                    Stop();
                    return false;
                }
                Native.SendMessage(_capture, Native.WM_CAP_SET_SCALE, (IntPtr)1, IntPtr.Zero);
                Native.SendMessage(_capture, Native.WM_CAP_SET_PREVIEWRATE, (IntPtr)33, IntPtr.Zero);
                Native.SendMessage(_capture, Native.WM_CAP_SET_PREVIEW, (IntPtr)1, IntPtr.Zero);
                return true;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }

        public void Stop()
        {
            if (_capture == IntPtr.Zero)
                return;
            Native.SendMessage(_capture, Native.WM_CAP_DRIVER_DISCONNECT, IntPtr.Zero, IntPtr.Zero);
            Native.DestroyWindow(_capture);
            _capture = IntPtr.Zero;
        }
    }

    static class Native
    {
        public const int WHDR_DONE = 1;
        public const int WS_CHILD = 0x40000000, WS_VISIBLE = 0x10000000;
        const int WM_CAP_START = 0x400;
        public const int WM_CAP_DRIVER_CONNECT = WM_CAP_START + 10, WM_CAP_DRIVER_DISCONNECT = WM_CAP_START + 11;
        public const int WM_CAP_SET_PREVIEW = WM_CAP_START + 50, WM_CAP_SET_PREVIEWRATE = WM_CAP_START + 52, WM_CAP_SET_SCALE = WM_CAP_START + 53;

        public static List<AVDevice> Microphones()
        {
            var devices = new List<AVDevice>();
            try
            {
                int count = waveInGetNumDevs();
                for (int i = 0; i < count; i++)
                {
                    var caps = new WAVEINCAPS();
                    if (waveInGetDevCaps((IntPtr)i, ref caps, Marshal.SizeOf(typeof(WAVEINCAPS))) == 0)
                        devices.Add(new AVDevice(i.ToString(), caps.szPname));
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
            return devices;
        }

        public static List<AVDevice> Webcams()
        {
            var devices = new List<AVDevice>();
            try
            {
                for (short i = 0; i < 10; i++)
                {
                    var name = new StringBuilder(256);
                    var version = new StringBuilder(256);
                    if (capGetDriverDescription(i, name, name.Capacity, version, version.Capacity))
                        devices.Add(new AVDevice(i.ToString(), name.ToString()));
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
            return devices;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEFORMATEX { public short wFormatTag; public short nChannels; public int nSamplesPerSec; public int nAvgBytesPerSec; public short nBlockAlign; public short wBitsPerSample; public short cbSize; }

        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEHDR { public IntPtr lpData; public int dwBufferLength; public int dwBytesRecorded; public IntPtr dwUser; public int dwFlags; public int dwLoops; public IntPtr lpNext; public IntPtr reserved; }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WAVEINCAPS { public short wMid; public short wPid; public int vDriverVersion; [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string szPname; public int dwFormats; public short wChannels; public short wReserved1; }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT { public int Left, Top, Right, Bottom; }

        [DllImport("winmm.dll")] public static extern int waveInGetNumDevs();
        [DllImport("winmm.dll", CharSet = CharSet.Unicode, EntryPoint = "waveInGetDevCapsW")] public static extern int waveInGetDevCaps(IntPtr deviceId, ref WAVEINCAPS caps, int size);
        [DllImport("winmm.dll")] public static extern int waveInOpen(out IntPtr device, int deviceId, ref WAVEFORMATEX format, IntPtr callback, IntPtr instance, int flags);
        [DllImport("winmm.dll")] public static extern int waveInPrepareHeader(IntPtr device, IntPtr header, int size);
        [DllImport("winmm.dll")] public static extern int waveInUnprepareHeader(IntPtr device, IntPtr header, int size);
        [DllImport("winmm.dll")] public static extern int waveInAddBuffer(IntPtr device, IntPtr header, int size);
        [DllImport("winmm.dll")] public static extern int waveInStart(IntPtr device);
        [DllImport("winmm.dll")] public static extern int waveInReset(IntPtr device);
        [DllImport("winmm.dll")] public static extern int waveInClose(IntPtr device);
        [DllImport("avicap32.dll", CharSet = CharSet.Unicode, EntryPoint = "capGetDriverDescriptionW")] public static extern bool capGetDriverDescription(short index, StringBuilder name, int nameLength, StringBuilder version, int versionLength);
        [DllImport("avicap32.dll", CharSet = CharSet.Unicode, EntryPoint = "capCreateCaptureWindowW")] public static extern IntPtr capCreateCaptureWindow(string title, int style, int x, int y, int width, int height, IntPtr parent, int id);
        [DllImport("user32.dll")] public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")] public static extern bool DestroyWindow(IntPtr hWnd);
        [DllImport("user32.dll")] public static extern bool GetClientRect(IntPtr hWnd, out RECT rect);
    }
}
