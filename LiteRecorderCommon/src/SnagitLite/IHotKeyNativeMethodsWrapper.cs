/*
 * Mirrors the Win32 RegisterHotKey and UnregisterHotKey signatures and exposes a thread-message
 * preprocessing event where hotkey messages can be observed.
 */
using System;
using System.Windows.Interop;

namespace SnagitLite
{
    public interface IHotKeyNativeMethodsWrapper
    {
        bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);
        bool UnregisterHotKey(IntPtr hWnd, int id);
        event ThreadMessageEventHandler ThreadPreprocessMessage;
    }
}
