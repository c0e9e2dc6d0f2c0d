/*
 * Shows a modal message box about an expired sign-in and returns the choice the user makes. Each
 * button's command writes its choice into a local that its closure captures, then closes the
 * window. ShowModal reads that local once ShowDialog returns.
 */
using System.Collections.ObjectModel;
using System.Windows;
using LiteRecorderRes;
using WPFCommonViewModel.Command;

namespace LiteRecorderCommon.DestinationPicker.Expiration
{
    /// <summary>
    /// Tells the user that the sign-in has expired and asks what to do, in the message box
    /// window.
    /// </summary>
    public class ExpirationPopup : IExpirationPopup
    {
        public ExpirationPopupResult ShowModal()
        {
            // Closing the window any other way counts as Cancel.
            var result = ExpirationPopupResult.Cancel;
            var viewModel = new MessageBoxViewModel
            {
                Title = "Authentication Expired",
                Message = "Your sign-in has expired. Sign in again, upload to Screencast, or choose another destination.",
                Buttons = new ObservableCollection<MessageBoxButtonViewModel>()
            };
            var window = new MessageBoxWindow
            {
                ShowInTaskbar = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                DataContext = viewModel
            };

            // The command's lambda captures result and window by reference, so the choice it
            // stores is the one ShowModal returns after the dialog ends.
            void AddButton(string text, ExpirationPopupResult choice, bool isDefault = false, bool isCancel = false)
            {
                viewModel.Buttons.Add(new MessageBoxButtonViewModel
                {
                    Text = text,
                    IsDefault = isDefault,
                    IsCancel = isCancel,
                    Command = new RelayCommand(() =>
                    {
                        result = choice;
                        window.Close();
                    })
                });
            }

            // Buttons are added in this order: Cancel, Choose destination, Screencast, Retry.
            // Retry is the flagged default, and Cancel is the flagged cancel choice.
            AddButton(Resources.Cancel, ExpirationPopupResult.Cancel, isCancel: true);
            AddButton("Choose destination", ExpirationPopupResult.DestinationPicker);
            AddButton(Resources.Screencast, ExpirationPopupResult.Screencast);
            AddButton(Resources.Retry, ExpirationPopupResult.Retry, isDefault: true);

            // This blocks until a button or the window frame closes the dialog. The result is the
            // pressed button's choice, or Cancel if the window was closed any other way.
            window.ShowDialog();
            return result;
        }
    }
}
