// Stand-in for the outside libraries Microsoft.Xaml.Behaviors.Wpf and System.Windows.Interactivity
// (Blend SDK): behaviours attached to an element through Interaction.Behaviors in XAML. Both XAML
// namespaces map here.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A Freezable, so that bindings on a behaviour's properties see the element's DataContext once
    /// the behaviour sits in the element's collection.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        public DependencyObject AssociatedObject { get; private set; }

        protected abstract Type AssociatedType { get; }

        public void Attach(DependencyObject associatedObject)
        {
            if (associatedObject == AssociatedObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("A behavior can be attached to one element only.");
            if (!AssociatedType.IsInstanceOfType(associatedObject))
                throw new InvalidOperationException($"This behavior attaches to {AssociatedType.Name} only.");
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
                return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;

        protected override Type AssociatedType => typeof(T);
    }

    /// <summary>The behaviours of one element; each is attached when added and detached when removed.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal DependencyObject Owner { get; set; }

        public BehaviorCollection()
        {
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (Owner == null)
                    return;
                if (e.OldItems != null)
                    foreach (Behavior b in e.OldItems) b.Detach();
                if (e.NewItems != null)
                    foreach (Behavior b in e.NewItems) b.Attach(Owner);
            };
        }

        internal void AttachAll(DependencyObject owner)
        {
            Owner = owner;
            foreach (var b in this) b.Attach(owner);
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        // Not named "Behaviors": XAML would then read the property itself (null at first) instead of
        // calling GetBehaviors, which makes the collection.
        static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "BehaviorsStore", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>The element's behaviours, created on first use (XAML adds to this collection).</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.AttachAll(obj);
            }
            return behaviors;
        }
    }
}
