using System.Windows;
using System.Windows.Controls;
using WPFCommonControls;

namespace SnagitLite.Settings
{
    /// <summary>
    /// Interaction logic for PreferencesDialog.xaml
    /// </summary>
    public partial class PreferencesDialog : Window, IPreferencesDialog
    {
        public PreferencesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Explicit interface members forward to the Window's own members, so code holding only the
        /// interface can set the owner, context and modal display.
        /// </summary>
        Window IPreferencesDialog.Owner
        {
            get => Owner;
            set => Owner = value;
        }

        bool? IPreferencesDialog.ShowDialog() => ShowDialog();

        object IPreferencesDialog.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}
