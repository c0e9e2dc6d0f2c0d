using System;
using System.Windows;

namespace SnagitLite.Utilities
{
    internal static class ThreadUtils
    {
        public static void InvokeOnUiThread(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {//no dispatcher or we're already on UI thread.
                action.Invoke();
            }
            else
            {//we need to go to the UI thread.
                // The action is queued without waiting, so it may still be pending when this
                // method returns.
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
