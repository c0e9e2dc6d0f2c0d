using System;
using System.Runtime.InteropServices;
using LiteRecorderCommon.Utilities;
using Microsoft.Win32;
using Win32 = LiteRecorderCommon.Utilities.NativeMethods;

namespace LiteRecorderCommon.VideoRecorder
{
    /// <summary>
    /// Provides a mechanism, across Windows versions, for determining if the computer is about to enter sleep mode.
    /// </summary>
    internal class SleepNotificationProvider : ISleepNotificationProvider, IDisposable
    {
        private bool _disposed;
        private IntPtr _registrationHandle = IntPtr.Zero;

        public event EventHandler SleepNotification;

        // We need a field to keep garbage collection from reclaiming this struct.
        private Win32.DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS _callback;

        public SleepNotificationProvider()
        {
            if (this.IsWin7OrOlder())
            {
                SystemEvents.PowerModeChanged += this.SystemEvents_PowerModeChanged;
            }
            else
            {
                _registrationHandle = this.SubscribeToNativePowerNotifications();
            }
        }

        /// <summary>
        /// If the system is older than Win 8, we will use older APIs to enable notifications
        /// </summary>
        /// <returns></returns>
        private bool IsWin7OrOlder()
        {
            Version version = Environment.OSVersion.Version;
            // Windows 7 is version 6.1 and Windows 8 is 6.2, so anything below 6.2 uses
            // SystemEvents.
            return (version.Major < 6 || (version.Major == 6 && version.Minor < 2));
        }

        /// <summary>
        /// Subscribes via the Win8 API to notifications.
        /// </summary>
        private IntPtr SubscribeToNativePowerNotifications()
        {
            IntPtr registrationHandle = IntPtr.Zero;

            // The GCHandle keeps this object alive until Dispose and gives native code a context
            // pointer it can turn back into the provider.
            GCHandle handle = GCHandle.Alloc(this);
            IntPtr pointer = GCHandle.ToIntPtr(handle);

            _callback = new Win32.DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS()
                            {
                                Callback =
                                    new NativeMethods.DeviceNotifyCallbackRoutine(
                                    DeviceNotifyCallbackStatic),
                                Context = pointer
                            };

            Win32.PowerRegisterSuspendResumeNotification(
                NativeMethods.DEVICE_NOTIFY_CALLBACK,
                ref _callback,
                ref registrationHandle);
            return registrationHandle;
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                this.SendSleepNotification();
            }
        }

        private void SendSleepNotification()
        {
            // Power callbacks arrive on a system thread, so the event is raised on the WPF UI
            // thread; this requires a running Application.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new System.Action(() => { this.SleepNotification?.Invoke(this, EventArgs.Empty); }));            
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                // A zero handle means the SystemEvents path was used or native registration
                // failed, and both lead to unsubscribing from SystemEvents here.
                if (_registrationHandle != IntPtr.Zero)
                {
                    Win32.PowerUnregisterSuspendResumeNotification(_registrationHandle);
                }
                else
                {
                    SystemEvents.PowerModeChanged -= this.SystemEvents_PowerModeChanged;
                }

                // Releases the handle that kept this provider alive for the native callback.
                if (_callback.Context != IntPtr.Zero)
                {
                    GCHandle.FromIntPtr(_callback.Context).Free();
                }

                _disposed = true;
            }
        }

        private int DeviceNotifyCallback(int type)
        {
            if (type == NativeMethods.PBT_APMSUSPEND)
            {
                this.SendSleepNotification();
            }

            // Returning 0 lets the system go on with the suspend.
            return 0;
        }

        /// <summary>
        /// Pass this in when the system supports Win32 api calls (such as Windows 8 and higher)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static int DeviceNotifyCallbackStatic(
            IntPtr context, int type, IntPtr setting)
        {
            // Returns -1 for a missing or foreign context instead of throwing inside a native
            // callback.
            if (context == IntPtr.Zero)
            {
                return -1;
            }

            GCHandle handle = (GCHandle)context;
            if (!(handle.Target is SleepNotificationProvider))
            {
                return -1;
            }

            var provider = handle.Target as SleepNotificationProvider;
            return provider.DeviceNotifyCallback(type);
        }
    }
}
