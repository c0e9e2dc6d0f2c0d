/*
 * Runs an ICommand whenever a chosen routed event reaches the attached element. The handler is
 * registered for the value Event holds at attach time and is removed on detach, so Event must be
 * set before the behavior is attached.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace VideoPlayerControls.Behaviors
{
	class RoutedEventCommandBehavior: Behavior<FrameworkElement>
	{
		public static readonly DependencyProperty EventProperty = DependencyProperty.Register(
			"Event", typeof (RoutedEvent), typeof (RoutedEventCommandBehavior), new PropertyMetadata(default(RoutedEvent)));

		public RoutedEvent Event
		{
			get => (RoutedEvent) GetValue(EventProperty);
			set => SetValue(EventProperty, value);
		}

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
			"Command", typeof (ICommand), typeof (RoutedEventCommandBehavior), new PropertyMetadata(null));

		public ICommand Command
		{
			get => (ICommand) GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		/// <summary>
		/// The two-argument AddHandler skips events that an earlier handler already marked as
		/// handled.
		/// </summary>
		protected override void OnAttached()
		{
			AssociatedObject.AddHandler(Event, new RoutedEventHandler(OnEvent));
		}

		protected override void OnDetaching()
		{
			AssociatedObject.RemoveHandler(Event, new RoutedEventHandler(OnEvent));
		}

		/// <summary>
		/// The event arguments are dropped, and the command always receives a null parameter.
		/// </summary>
		private void OnEvent(object sender, RoutedEventArgs e)
		{
			if (Command != null)
				Command.Execute(null);
		}
	}
}
