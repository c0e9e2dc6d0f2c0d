using System.Windows;

namespace LiteRecorderCommon.DestinationPicker
{
    /// <summary>
    /// The window where the user picks the upload destination: an entitled location or
    /// Screencast, or signs out. Its Window members serve IDestinationPickerMenu.
    /// </summary>
    public partial class DestinationPickerMenu : Window, IDestinationPickerMenu
    {
        public DestinationPickerMenu()
        {
            InitializeComponent();
        }
    }
}
