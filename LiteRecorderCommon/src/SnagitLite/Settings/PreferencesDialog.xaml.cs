using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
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
        /// A key press in the hotkey box is handed to SetCaptureHotKeyCommand as the new gesture.
        /// </summary>
        private void OnCaptureKeyDown(object sender, KeyEventArgs e)
        {
            var gesture = Utilities.HotKeyInput.Gesture(e);
            if (gesture != null)
            {
                ((PreferencesDialogViewModel)DataContext).SetCaptureHotKeyCommand.Execute(gesture);
            }
        }

        /// <summary>
        /// Only OK gives the dialog a true result, which is what makes Preferences save.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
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
