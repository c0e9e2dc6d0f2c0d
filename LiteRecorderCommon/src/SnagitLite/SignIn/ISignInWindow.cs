/*
 * Sign-in window shaped like a WPF Window: owner, modal show, DataContext, activate and close.
 */
using System.Windows;

namespace SnagitLite.SignIn
{
    public interface ISignInWindow
    {
        Window Owner { get; set; }

        bool? ShowDialog();

        object DataContext { get; set; }

        bool Activate();

        void Close();

    }
}
