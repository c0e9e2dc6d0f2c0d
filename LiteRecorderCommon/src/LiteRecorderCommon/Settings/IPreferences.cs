/*
 * Opens the preferences dialog, owned by the given WPF window.
 */
using System.Windows;

namespace LiteRecorderCommon.Settings
{
    public interface IPreferences
    {
        void ShowDialog(Window owner);
    }
}
