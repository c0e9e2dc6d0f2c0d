/*
 * Bindable description of one dialog button: its caption, the command it runs with its parameter,
 * and whether it is the default or the cancel button. StyledMessageBox and StyledProgressBar build
 * these, and each setter goes through the base class's SetProperty.
 */
using System.Windows.Input;
using WPFCommonViewModel.ViewModel;

namespace LiteRecorderCommon
{
    public class MessageBoxButtonViewModel : ViewModelBase
    {
        private string _text;
        private ICommand _command;
        private object _commandParameter;
        private bool _isDefault;
        private bool _isCancel;

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public ICommand Command
        {
            get => _command;
            set => SetProperty(ref _command, value);
        }

        public object CommandParameter
        {
            get => _commandParameter;
            set => SetProperty(ref _commandParameter, value);
        }

        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        public bool IsCancel
        {
            get => _isCancel;
            set => SetProperty(ref _isCancel, value);
        }

    }
}
