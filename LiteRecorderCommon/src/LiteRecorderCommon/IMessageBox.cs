using System.Collections.Generic;
using System.Windows;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Shows the system's MessageBox.
    /// </summary>
    public interface IMessageBox
    {
        /// <summary>
        /// Shows a modal message owned by owner; the bool reports the user's answer.
        /// </summary>
        bool ShowModal(Window owner, string title, string message);

        /// <summary>
        /// Same as ShowModal, but the dialog is centered on the given Rect instead of on the owner.
        /// </summary>
        bool ShowCentered(Window owner, string title, string message, Rect center);

        /// <param name="buttonCaptionsOverride">
        /// Optional (will not be used if null). Custom button captions to override the default
        /// captions supplied by Windows.
        /// Must contain an entry for each button in buttons, i.e.
        /// override captions must explicitly be supplied for all or none.
        /// </param>
        /// <param name="reverseDefault">
        /// When true, changes the default button from the first one in buttons list to the last one.
        /// This is used for consistency with other products following the user interface
        /// guidelines.
        /// </param>
        MessageBoxResult ShowModal(
            Window owner,
            string title,
            string message,
            MessageBoxButton buttons,
            IDictionary<MessageBoxResult, string> buttonCaptionsOverride = null,
            bool reverseDefault = false);
    }
}
