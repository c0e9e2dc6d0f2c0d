/*
 * Holds a bindable button label and command; each setter goes through SetProperty, so bound views
 * can be told when the text or command changes.
 */
using System.Windows;
using WPFCommonViewModel.ViewModel;
using System.Windows.Input;

namespace LiteRecorderCommon
{
    public class DestinationPickerButtonViewModel : ViewModelBase
    {
        private string _text;
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private ICommand _command;
        public ICommand Command
        {
            get => _command;
            set => SetProperty(ref _command, value);
        }
    }
}
