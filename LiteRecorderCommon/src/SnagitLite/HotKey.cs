/*
 * Immutable description of a global hotkey: a WPF key, its modifier flags and the callback to run
 * when it is pressed.
 */
using System;
using System.Windows.Input;

namespace SnagitLite
{
    public class HotKey
    {
        public HotKey(Key key,
                     ModifierKeys modifiers,
                     Action pressed)
        {
            Key = key;
            Modifiers = modifiers;
            Pressed = pressed;
        }

        public Key Key { get; }
        public ModifierKeys Modifiers { get; }
        public Action Pressed { get; }

        /// <summary>
        /// Builds a new instance on each access, so two Empty values never compare equal by
        /// reference.
        /// </summary>
        public static HotKey Empty => new HotKey(Key.None, ModifierKeys.None, null);
    }
}
