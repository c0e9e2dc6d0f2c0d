/*
 * Forwards hotkey registration and removal unchanged to NativeMethods, and passes handler
 * subscriptions straight through to WPF's ComponentDispatcher. Because HotKeys takes this behind
 * an interface, tests can give it a substitute.
 */
using System;
using System.Windows.Interop;
using LiteRecorderCommon.Utilities;

namespace SnagitLite
{
    public class HotKeyNativeMethodsWrapper : IHotKeyNativeMethodsWrapper
    {
        public bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk)
        {
            return NativeMethods.RegisterHotKey(hWnd, id, fsModifiers, vk);
        }

        public bool UnregisterHotKey(IntPtr hWnd, int id)
        {
            return NativeMethods.UnregisterHotKey(hWnd, id);
        }

        /// <summary>
        /// Handlers attached here see each message the WPF dispatcher loop pulls on the current
        /// thread, before it is dispatched.
        /// </summary>
        public event ThreadMessageEventHandler ThreadPreprocessMessage
        { 
            add => ComponentDispatcher.ThreadPreprocessMessage += value;
            remove => ComponentDispatcher.ThreadPreprocessMessage -= value;
        }
    }
}
