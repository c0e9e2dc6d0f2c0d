using System.Collections.Generic;
using System.Windows;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;
using LiteRecorderRes;
using System.Collections.ObjectModel;
using LiteRecorderInterfaces;

namespace LiteRecorderCommon
{
    internal class StyledMessageBox : IMessageBox
    {
        public bool ShowModal(Window owner, string title, string message)
        {
            // True only when the OK button closed the dialog; any other way of closing gives
            // Cancel and so false.
            return ShowModal(owner, title, message, MessageBoxButton.OK) == MessageBoxResult.OK;
        }

        public bool ShowCentered(Window owner, string title, string message, Rect center)
        {
            return ShowModal(owner, title, message, MessageBoxButton.OK, center) == MessageBoxResult.OK;
        }

        public MessageBoxResult ShowModal(Window owner, string title, string message, MessageBoxButton buttons, IDictionary<MessageBoxResult, string> buttonCaptionsOverride = null, bool reverseDefault = false)
        {
            return ShowModal(owner, title, message, buttons, Rect.Empty, buttonCaptionsOverride, reverseDefault);
        }

        public MessageBoxResult ShowModal(Window owner, string title, string message, MessageBoxButton buttons, Rect center, IDictionary<MessageBoxResult, string> buttonCaptionsOverride = null, bool reverseDefault = false)
        {
            // Stays Cancel when the window closes without any of its buttons being pressed.
            var result = MessageBoxResult.Cancel;

            var viewModel = new MessageBoxViewModel
            {
                Title = title,
                Message = message,
                Buttons = new ObservableCollection<MessageBoxButtonViewModel>()
            };
            // With no owner, the dialog gets its own taskbar entry and centers on the screen; with
            // an owner, it centers on that window.
            var window = new MessageBoxWindow
            {
                Owner = owner,
                ShowInTaskbar = owner == null,
                WindowStartupLocation = (owner == null) ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner,
                DataContext = viewModel
            };

            // Buttons are added in the order Cancel, OK, No, Yes, so YesNoCancel gives Cancel, No,
            // Yes.
            if (buttons == MessageBoxButton.OKCancel || buttons == MessageBoxButton.YesNoCancel)
            {
                // Cancel is the cancel button for OKCancel and YesNoCancel, and it is the default
                // only when reverseDefault is set.
                viewModel.Buttons?.Add(new MessageBoxButtonViewModel
                {
                    Text = ResolveButtonCaption(MessageBoxResult.Cancel, buttonCaptionsOverride, Resources.Cancel),
                    IsDefault = reverseDefault,
                    IsCancel = true,
                    Command = new RelayCommand(() =>
                    {
                        result = MessageBoxResult.Cancel;
                        window.Close();
                    })
                });
            }
            if (buttons == MessageBoxButton.OK || buttons == MessageBoxButton.OKCancel)
            {
                // For OK alone the single button is both default and cancel; for OKCancel it is
                // the default unless reverseDefault is set.
                viewModel.Buttons?.Add(new MessageBoxButtonViewModel
                {
                    Text = ResolveButtonCaption(MessageBoxResult.OK, buttonCaptionsOverride, Resources.OK),
                    IsDefault = !reverseDefault || buttons == MessageBoxButton.OK,
                    IsCancel = buttons == MessageBoxButton.OK,
                    Command = new RelayCommand(() =>
                    {
                        result = MessageBoxResult.OK;
                        window.Close();
                    })
                });
            }
            if (buttons == MessageBoxButton.YesNo || buttons == MessageBoxButton.YesNoCancel)
            {
                // No is the cancel button only for YesNo, where reverseDefault also makes it the
                // default; in YesNoCancel both roles stay with Cancel.
                viewModel.Buttons?.Add(new MessageBoxButtonViewModel
                {
                    Text = ResolveButtonCaption(MessageBoxResult.No, buttonCaptionsOverride, Resources.No),
                    IsDefault = reverseDefault && buttons == MessageBoxButton.YesNo,
                    IsCancel = buttons == MessageBoxButton.YesNo,
                    Command = new RelayCommand(() =>
                    {
                        result = MessageBoxResult.No;
                        window.Close();
                    })
                });
                // Yes is the default unless reverseDefault is set; with reverseDefault,
                // YesNoCancel moves the default to Cancel.
                viewModel.Buttons?.Add(new MessageBoxButtonViewModel
                {
                    Text = ResolveButtonCaption(MessageBoxResult.Yes, buttonCaptionsOverride, Resources.Yes),
                    IsDefault = !reverseDefault,
                    Command = new RelayCommand(() =>
                    {
                        result = MessageBoxResult.Yes;
                        window.Close();
                    })
                });
            }
            // Placing the window needs ActualWidth and ActualHeight, which are known only after
            // layout, so the work runs on Loaded and the handler removes itself. For example, a
            // 100,100 rectangle sized 800 by 600 and a 400 by 200 window give Left 300 and Top
            // 300.
            if (center != Rect.Empty)
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                RoutedEventHandler onLoaded = null;
                onLoaded = (sender, args) =>
                {
                    window.Loaded -= onLoaded;
                    window.Left = center.Left + (center.Width / 2) - window.ActualWidth / 2;
                    window.Top = center.Top + (center.Height / 2) - window.ActualHeight / 2;
                };
                window.Loaded += onLoaded;
            }

            window.ShowDialog();
            return result;
        }

        private string ResolveButtonCaption(MessageBoxResult btn, IDictionary<MessageBoxResult, string> buttonCaptionsOverride, string defaultValue)
        {
            string value = defaultValue;
            // TryGetValue sets value to null on a miss, so the default has to be restored. A key
            // that is present with a null value still yields null.
            if (buttonCaptionsOverride == null || !buttonCaptionsOverride.TryGetValue(btn, out value))
            {
                value = defaultValue;
            }

            return value;
        }
    }
}
