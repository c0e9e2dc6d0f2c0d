/*
 * Trigger action that closes the window it is attached to; it does nothing while detached.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace SnagitLite.TriggerActions
{
    public class CloseWindowAction : TriggerAction<Window>
    {
        protected override void Invoke(object parameter)
        {
            AssociatedObject?.Close();
        }
    }
}
