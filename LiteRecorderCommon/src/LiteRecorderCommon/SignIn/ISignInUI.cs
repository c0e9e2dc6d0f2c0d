using System.Windows;

namespace LiteRecorderCommon.SignIn
{
    /// <summary>
    /// Abstracts over the Identity UI library.
    /// </summary>
    public interface ISignInUI
    {
        /// <summary>
        /// Display the login dialog.
        /// In the meantime, setup an internal job that will observe the IdentityAccountListener
        /// for the result of the async sign-in operation (the result of which will fire a completed-event).
        /// </summary>
        bool ShowDialog(Window owner);

        /// <summary>
        /// If a sign-in dialog is already being shown and started, bring it
        /// to front, set it to active and return true. Else return false.
        /// </summary>
        bool ActivateCurrentDialog();
    }
}
