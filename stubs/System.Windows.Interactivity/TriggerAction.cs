// Stand-in for the outside library System.Windows.Interactivity (Blend SDK): the base classes of
// actions that a trigger of an element runs. The app's actions derive from these; no view places them.
using System;
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Freezable
    {
        public DependencyObject AssociatedObject { get; protected set; }

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        public new T AssociatedObject => base.AssociatedObject as T;
    }

    /// <summary>An action on a target: here the associated object.</summary>
    public abstract class TargetedTriggerAction<T> : TriggerAction where T : class
    {
        protected T Target => AssociatedObject as T;
    }
}
