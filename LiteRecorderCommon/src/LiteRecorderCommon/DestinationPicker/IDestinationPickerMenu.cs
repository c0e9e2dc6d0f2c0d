/*
 * Window-like surface for the destination picker menu: callers can show it modelessly or as a
 * dialog, hide, close or activate it, and bind it through DataContext.
 */
using System;

namespace LiteRecorderCommon.DestinationPicker
{
    public interface IDestinationPickerMenu
    {
        void Show();
        bool? ShowDialog();
        void Close();
        void Hide();
        bool Activate();

        object DataContext { get; set; }

        event EventHandler Activated;
    }
}
