/*
 * Keeps a table of hotkeys by id, registers them with the system through the native-methods
 * wrapper, and runs a hotkey's callback when its WM_HOTKEY message reaches the dispatcher thread.
 * Registration takes the lowest free id. Suppression releases every id with the system but keeps
 * the table, so the same ids can be registered again. Hotkeys are matched by reference, since
 * HotKey does not override equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interop;

namespace SnagitLite
{
    public class HotKeys : IHotKeys
    {
        private readonly IHotKeyNativeMethodsWrapper _nativeMethods;
        /// <summary>
        /// Maps each id given to the system to its hotkey; holds only hotkeys whose registration
        /// succeeded, and stays filled while suppressed.
        /// </summary>
        private readonly Dictionary<int,HotKey> _registeredHotKeys = new Dictionary<int, HotKey>();
        private bool _suppressKeys;

        public HotKeys()
            : this(new HotKeyNativeMethodsWrapper())
        {
           
        }

        /// <summary>
        /// Allows the Native methods to be passed in.  For UT.
        /// </summary>
        public HotKeys(IHotKeyNativeMethodsWrapper nativeMethods)
        {
            _nativeMethods = nativeMethods;
            _nativeMethods.ThreadPreprocessMessage += ThreadPreprocessMessage;
        }

        public bool IsRegistered(HotKey hotKey)
        {
            return _registeredHotKeys.ContainsValue(hotKey);
        }

        public bool RegisterHotkey(HotKey hotKey)
        {
            if(_registeredHotKeys.ContainsValue(hotKey))
            {
                // we already have registered this hotkey so unregister it before reregisterting.
                UnregisterHotkey(hotKey);
            }

            // The first id free in the range the system takes from an application (0x0000-0xBFFF).
            var id = Enumerable.Range(0, 0xC000).First(i => !_registeredHotKeys.ContainsKey(i));
            // Example: with ids 0 and 2 taken, this tries id 1. On failure the table is left
            // unchanged and the id stays free.
            var result = Register(id, hotKey);
            if (result)
            {
                _registeredHotKeys.Add(id, hotKey);
            }

            // if we are supressing keys then just unregister this key
            if (_suppressKeys)
            {
                // The entry stays in the table, so SuppressHotkeys(false) registers it again under
                // the same id.
                _nativeMethods.UnregisterHotKey(IntPtr.Zero, id);
            }

            return result;
        }

        public void UnregisterHotkey(HotKey hotKey)
        {
            if (!_registeredHotKeys.ContainsValue(hotKey))
            {
                return;
            }

            // Reverse lookup by reference finds the id the hotkey was registered under.
            var id = _registeredHotKeys.FirstOrDefault(k => k.Value == hotKey).Key;
            _registeredHotKeys.Remove(id);
            _nativeMethods.UnregisterHotKey(IntPtr.Zero, id);
        }

        public bool SuppressHotkeys(bool suppress)
        {
            // Returning false when already in the requested state keeps ids from being released or
            // registered twice.
            if (_suppressKeys == suppress)
            {
                return false;
            }

            foreach (var registeredKey in _registeredHotKeys)
            {
                if (suppress)
                {
                    _nativeMethods.UnregisterHotKey(IntPtr.Zero, registeredKey.Key);
                }
                else
                {
                    Register(registeredKey.Key, registeredKey.Value);
                }
            }
            _suppressKeys = suppress;
            return true;
        }

        private bool Register(int id, HotKey hotKey)
        {
            // A zero window handle ties the hotkey to the calling thread, which is why
            // ThreadPreprocessMessage receives it. ModifierKeys values (Alt 1, Control 2, Shift 4,
            // Windows 8) match the system's modifier flags, so a plain cast works.
            return _nativeMethods.RegisterHotKey(IntPtr.Zero,
                id,
                (uint) hotKey.Modifiers,
                (uint) KeyInterop.VirtualKeyFromKey(hotKey.Key));
        }

        private void ThreadPreprocessMessage(ref MSG msg, ref bool handled)
        {
            // WM_HOTKEY == 0x0312
            if (handled || msg.message != 0x0312 || _suppressKeys) return;

            // wParam carries the id given at registration; setting handled tells later preprocess
            // handlers the message was consumed.
            if (_registeredHotKeys.TryGetValue((int) msg.wParam, out var pressedHotKey))
            {
                pressedHotKey?.Pressed?.Invoke();
                handled = true;
            }
        }
    }
}
