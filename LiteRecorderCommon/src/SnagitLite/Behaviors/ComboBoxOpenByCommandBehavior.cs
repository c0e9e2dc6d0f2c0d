using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using WPFCommonViewModel.Command;

namespace SnagitLite.Behaviors
{
    /// <summary>
    /// Lets a button or a key binding open the drop-down of the combo box this is attached to:
    /// their Command binds to OpenCommand, found through this behaviour's x:Name.
    /// </summary>
    public class ComboBoxOpenByCommandBehavior : Behavior<ComboBox>
    {
        public ComboBoxOpenByCommandBehavior()
        {
            OpenCommand = new RelayCommand(Open);
        }

        public ICommand OpenCommand { get; }

        private void Open()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            AssociatedObject.Focus();
            AssociatedObject.IsDropDownOpen = true;
        }
    }
}
