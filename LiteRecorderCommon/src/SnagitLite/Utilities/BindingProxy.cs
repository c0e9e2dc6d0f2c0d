/*
 * Freezable holding any object in Data; placed in resources, it can receive bindings, letting
 * elements outside the visual tree bind to that object through it.
 */
using System.Windows;

namespace SnagitLite.Utilities
{
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy),
                                        new UIPropertyMetadata(null));

        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get => GetValue(DataProperty);

            set => SetValue(DataProperty, value);
        }
    }
}
