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
        /// A key press in the hotkey box is handed to SetCaptureHotKeyCommand as the new gesture. A
        /// modifier alone waits for its key; Tab and Escape without modifiers keep their usual
        /// meaning.
        /// </summary>
        private void OnCaptureKeyDown(object sender, KeyEventArgs e)
        {
            // With Alt held (and for F10) the pressed key arrives as Key.System.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if ((key == Key.Tab || key == Key.Escape) && Keyboard.Modifiers == ModifierKeys.None)
            {
                return;
            }

            e.Handled = true;
            switch (key)
            {
                case Key.LeftCtrl: case Key.RightCtrl: case Key.LeftShift: case Key.RightShift:
                case Key.LeftAlt: case Key.RightAlt: case Key.LWin: case Key.RWin:
                    return;
            }

            ((PreferencesDialogViewModel)DataContext).SetCaptureHotKeyCommand.Execute(Tuple.Create(key, Keyboard.Modifiers));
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
