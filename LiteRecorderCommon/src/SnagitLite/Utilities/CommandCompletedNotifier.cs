using System;
using System.Windows;
using System.Windows.Input;

namespace SnagitLite.Utilities
{

    /// <summary>
    /// This is a simple wrapper around an ICommand to enable Commands to
    /// expose a CommandCompleted event that will trigger after Execute is
    /// called on the underlying command.  Note that it won't fire again
    /// 1) until another command is set AND executed.
    /// It's a good idea to null the Command after use.
    /// </summary>
    public class CommandCompletedNotifier : DependencyObject, ICommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command",
                typeof(ICommand),
                typeof(CommandCompletedNotifier),
                new PropertyMetadata(null, OnCommandChanged));

        public event EventHandler CommandCompleted;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Only a change of Command raises CanExecuteChanged. The wrapped command's own
        /// CanExecuteChanged is not forwarded.
        /// </summary>
        private static void OnCommandChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((CommandCompletedNotifier)sender)?.CanExecuteChanged?.Invoke(sender, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            // With no Command set, this is never executable.
            return Command?.CanExecute(parameter) ?? false;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Command?.Execute(parameter);
            // Raised after every Execute call, even when Command is null.
            CommandCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
