// Stand-in for the outside library System.Windows.Interactivity (Blend SDK): actions that an
// EventTrigger of an element runs when the element raises the named event. In XAML the namespace
// http://schemas.microsoft.com/expression/2010/interactivity serves these and Interaction.Triggers.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Freezable
    {
        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject associatedObject) => AssociatedObject = associatedObject;

        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        public new T AssociatedObject => base.AssociatedObject as T;
    }

    /// <summary>An action on a target: the element named TargetName, else TargetObject, else the associated object.</summary>
    public abstract class TargetedTriggerAction<T> : TriggerAction where T : class
    {
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.Register(
            nameof(TargetName), typeof(string), typeof(TargetedTriggerAction<T>));

        public static readonly DependencyProperty TargetObjectProperty = DependencyProperty.Register(
            nameof(TargetObject), typeof(object), typeof(TargetedTriggerAction<T>));

        public string TargetName
        {
            get => (string)GetValue(TargetNameProperty);
            set => SetValue(TargetNameProperty, value);
        }

        public object TargetObject
        {
            get => GetValue(TargetObjectProperty);
            set => SetValue(TargetObjectProperty, value);
        }

        protected T Target
        {
            get
            {
                if (!string.IsNullOrEmpty(TargetName) && AssociatedObject is FrameworkElement element)
                    return element.FindName(TargetName) as T;
                return (TargetObject ?? AssociatedObject) as T;
            }
        }
    }

    /// <summary>Runs its actions when its element raises the event EventName (default Loaded).</summary>
    [ContentProperty(nameof(Actions))]
    public class EventTrigger : Freezable
    {
        public string EventName { get; set; } = "Loaded";

        public FreezableCollection<TriggerAction> Actions { get; } = new FreezableCollection<TriggerAction>();

        internal void Attach(DependencyObject element)
        {
            foreach (var action in Actions)
                action.Attach(element);
            var eventInfo = element.GetType().GetEvent(EventName)
                ?? throw new ArgumentException($"{element.GetType().Name} has no event {EventName}.");
            var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            eventInfo.AddEventHandler(element, handler);
        }

        void OnEvent(object sender, EventArgs args)
        {
            foreach (var action in Actions)
                action.CallInvoke(args);
        }

        protected override Freezable CreateInstanceCore() => new EventTrigger();
    }

    /// <summary>The event triggers of one element (Interaction.Triggers); each is attached when added.</summary>
    public sealed class TriggerCollection : FreezableCollection<EventTrigger>
    {
        internal DependencyObject Owner { get; set; }

        public TriggerCollection()
        {
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (Owner != null && e.NewItems != null)
                    foreach (EventTrigger trigger in e.NewItems) trigger.Attach(Owner);
            };
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }
}
