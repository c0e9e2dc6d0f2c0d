/*
 * Trigger action that gives focus to its target element; it does nothing when no target is set.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace SnagitLite.TriggerActions
{
    public class FocusElementAction : TargetedTriggerAction<UIElement>
    {
        protected override void Invoke(object parameter)
        {
            Target?.Focus();
        }
    }
}
