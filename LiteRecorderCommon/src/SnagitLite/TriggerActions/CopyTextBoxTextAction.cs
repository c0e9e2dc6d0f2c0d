/*
 * Trigger action that selects all text in the target text box, copies it to the clipboard, then
 * focuses it again.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace SnagitLite.TriggerActions
{
    public class CopyTextBoxTextAction : TargetedTriggerAction<TextBox>
    {
        protected override void Invoke(object parameter)
        {
            Target?.SelectAll();
            Target?.Copy();
            Target?.Focus();
        }
    }
}
