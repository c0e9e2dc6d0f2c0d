using System;
using System.Runtime.InteropServices;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// The Win32 calls of the global hotkey, the suspend notification, the sleep blocker and the
    /// thumbnails' GDI bitmaps.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Tells PowerRegisterSuspendResumeNotification that the recipient is a
        /// DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS callback.
        /// </summary>
        public const int DEVICE_NOTIFY_CALLBACK = 2;
        public const int PBT_APMSUSPEND = 4;

        /// <summary>
        /// With ES_CONTINUOUS the requested state lasts until the next call; ES_CONTINUOUS alone
        /// clears it.
        /// </summary>
        public const uint ES_CONTINUOUS = 0x80000000;
        public const uint ES_SYSTEM_REQUIRED = 0x00000001;
        public const uint ES_DISPLAY_REQUIRED = 0x00000002;

        /// <summary>
        /// Called by the system on a power event; type is the PBT_ code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int DeviceNotifyCallbackRoutine(IntPtr context, int type, IntPtr setting);

        [StructLayout(LayoutKind.Sequential)]
        public struct DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS
        {
            /// <summary>
            /// The delegate must stay referenced while registered; if the garbage collector
            /// reclaims it, the system calls into freed code.
            /// </summary>
            public DeviceNotifyCallbackRoutine Callback;
            public IntPtr Context;
        }

        /// <summary>
        /// Returns a Win32 error code, 0 on success.
        /// </summary>
        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern uint PowerRegisterSuspendResumeNotification(int flags, ref DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS recipient, ref IntPtr registrationHandle);

        [DllImport("powrprof.dll", SetLastError = true)]
        public static extern uint PowerUnregisterSuspendResumeNotification(IntPtr registrationHandle);

        /// <summary>
        /// Fails when another application already holds the same key combination.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        [DllImport("kernel32.dll")]
        public static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// Each GDI handle must be freed exactly once.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
