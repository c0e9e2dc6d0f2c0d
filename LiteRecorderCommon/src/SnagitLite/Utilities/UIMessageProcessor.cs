/*
 * Keeps the current thread's dispatcher pumping for a set time, so queued UI work runs before the
 * caller continues.
 */
using System.Security.Permissions;
using System.Windows.Threading;

namespace SnagitLite.Utilities
{
    public static class UIMessageProcessor
    {
        public static void ProcessUIMessages(int timeInMs = 200)
        {
            var now = System.Environment.TickCount;

            // Int subtraction of TickCount values stays correct across its wrap-around, so the
            // loop still ends after timeInMs.
            while ((System.Environment.TickCount - now) < timeInMs)
            {
                DoEvents();
            }
        }

        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();

            // The Background callback runs only after higher-priority queued work, then ends the
            // nested frame so PushFrame returns.
            Dispatcher.CurrentDispatcher.
                BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);

            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }
    }
}
