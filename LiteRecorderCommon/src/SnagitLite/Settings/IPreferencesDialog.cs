/*
 * Preferences dialog shaped like a WPF Window: owner, modal ShowDialog and DataContext.
 */
using System.Windows;

namespace SnagitLite.Settings
{
    public interface IPreferencesDialog
    {
        Window Owner { get; set; }

        bool? ShowDialog();

        object DataContext { get; set; }
    }
}
