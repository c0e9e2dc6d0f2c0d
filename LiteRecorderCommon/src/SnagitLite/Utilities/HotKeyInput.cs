using System;
using System.Windows.Input;

namespace SnagitLite.Utilities
{
    /// <summary>
    /// Turns a key pressed in a hotkey box into the gesture the view models take.
    /// </summary>
    internal static class HotKeyInput
    {
        /// <summary>
        /// The key with the modifiers held, or null: Tab and Escape without modifiers keep their
        /// usual meaning (the press is left unhandled), and a modifier alone waits for its key.
        /// </summary>
        public static Tuple<Key, ModifierKeys> Gesture(KeyEventArgs e)
        {
            // With Alt held (and for F10) the pressed key arrives as Key.System.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if ((key == Key.Tab || key == Key.Escape) && Keyboard.Modifiers == ModifierKeys.None)
            {
                return null;
            }

            e.Handled = true;
            switch (key)
            {
                case Key.LeftCtrl: case Key.RightCtrl: case Key.LeftShift: case Key.RightShift:
                case Key.LeftAlt: case Key.RightAlt: case Key.LWin: case Key.RWin:
                    return null;
            }
            return Tuple.Create(key, Keyboard.Modifiers);
        }
    }
}
