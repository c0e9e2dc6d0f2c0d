using System.Collections.ObjectModel;
using System.Windows;
using LiteRecorderRes;
using WPFCommonViewModel.Command;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// Says that the upload is done, with its link, in the message box window. Continue (Continue
    /// editing with ReturnOrDiscard, or OK) answers true: the caller shows its preview again.
    /// Close preview, offered with ReturnOrDiscard, answers false. Closing the window counts as
    /// Continue, as closing the "finished" message box counts as Continue editing.
    /// </summary>
    public class UploadCompleteDialog : IUploadCompleteDialog
    {
        public bool ShowDialog(bool copyLinkSucceeded, string contentUrl)
        {
            return ShowDialog(copyLinkSucceeded, contentUrl, UploadCompleteButtons.Continue);
        }

        public bool ShowDialog(bool copyLinkSucceeded, string contentUrl, UploadCompleteButtons buttons)
        {
            bool result = true;
            var viewModel = new MessageBoxViewModel
            {
                Title = Resources.FinishedUploadingTitle,
                Message = (copyLinkSucceeded ? "The link is copied to the clipboard:" : "Your upload is ready:") + "\n" + contentUrl,
                Buttons = new ObservableCollection<MessageBoxButtonViewModel>()
            };
            var window = new MessageBoxWindow
            {
                ShowInTaskbar = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                DataContext = viewModel
            };

            void AddButton(string text, bool answer)
            {
                viewModel.Buttons.Add(new MessageBoxButtonViewModel
                {
                    Text = text,
                    IsDefault = answer,
                    IsCancel = answer,
                    Command = new RelayCommand(() =>
                    {
                        result = answer;
                        window.Close();
                    })
                });
            }

            if (buttons == UploadCompleteButtons.ReturnOrDiscard)
            {
                AddButton(Resources.ClosePreview, false);
            }
            AddButton(buttons == UploadCompleteButtons.OK ? Resources.OK
                : buttons == UploadCompleteButtons.ReturnOrDiscard ? Resources.ContinueEditing : "Continue", true);

            window.ShowDialog();
            return result;
        }
    }
}
