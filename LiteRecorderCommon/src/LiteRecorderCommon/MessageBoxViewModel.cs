/*
 * Bindable state of one styled dialog, which StyledMessageBox and StyledProgressBar place in a
 * window's DataContext. The message box fills only the title, the message and the buttons; the
 * progress bar also sets the icon, the minimize option and the progress fields.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using WPFCommonViewModel.ViewModel;

namespace LiteRecorderCommon
{
    public class MessageBoxViewModel : ViewModelBase
    {
        private string _title;
        private ImageSource _icon;
        private string _message;
        private bool _showProgressBar;
        private int _progress;
        private ObservableCollection<MessageBoxButtonViewModel> _buttons;
        private bool _showMinimize;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public ImageSource Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public bool ShowProgressBar
        {
            get => _showProgressBar;
            set => SetProperty(ref _showProgressBar, value);
        }

        /// <summary>
        /// StyledProgressBar sets this to 0 on reset and 100 on finish; otherwise it holds whatever
        /// SetProgress passes, unchecked.
        /// </summary>
        public int Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        /// <summary>
        /// Changed in place by Clear and Add, but StyledProgressBar.SetFailed also replaces it with
        /// a new collection.
        /// </summary>
        public ObservableCollection<MessageBoxButtonViewModel> Buttons
        {
            get => _buttons;
            set => SetProperty(ref _buttons, value);
        }

        public bool ShowMinimize
        {
            get => _showMinimize;
            set => SetProperty(ref _showMinimize, value);
        }
    }
}
