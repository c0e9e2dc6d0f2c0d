/*
 * Wraps a capture window's show, hide, close, activate, minimize and DataContext operations, and
 * exposes the underlying WPF Window through GetWindow.
 */
using System.Windows;

namespace SnagitLite
{
    public interface ICaptureWindow
    {
        Window GetWindow();
        object DataContext { get; set; }
        bool Minimized { get; set; }
        void Show();
        void Close();
        void Hide();
        bool Activate();
    }
}
