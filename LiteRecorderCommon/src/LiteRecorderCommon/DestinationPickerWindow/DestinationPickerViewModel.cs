/*
 * Keeps the bindable state of a destination picker: three commands, a collection of button view
 * models, a list visibility flag and a top text. Each setter goes through the base class
 * SetProperty with the property's own name, so the change is reported for the property that the
 * view binds to.
 */
namespace LiteRecorderCommon.DestinationPickerWindow
{
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using WPFCommonViewModel.ViewModel;

    public class DestinationPickerViewModel : ViewModelBase
    {
        private ICommand _signOutCommand;
        private ICommand _startTrialCommand;
        private ICommand _screencastSelectedCommand;
        /// <summary>
        /// Setting Buttons replaces the whole collection and reports it as a single property
        /// change; adding or removing items inside the ObservableCollection is reported by the
        /// collection itself.
        /// </summary>
        private ObservableCollection<DestinationPickerButtonViewModel> _buttons;
        private bool _showList;
        private string _toptext;

        public ICommand SignOutCommand
        {
            get { return _signOutCommand; }
            // The name strings passed to SetProperty are literals, so renaming any property in
            // this class means editing its string by hand to match.
            set { SetProperty(ref _signOutCommand, value, "SignOutCommand"); }
        }

        public ICommand StartTrialCommand
        {
            get { return _startTrialCommand; }
            set { SetProperty(ref _startTrialCommand, value, "StartTrialCommand"); }
        }

        public ICommand ScreencastSelectedCommand
        {
            get { return _screencastSelectedCommand; }
            set { SetProperty(ref _screencastSelectedCommand, value, "ScreencastSelectedCommand"); }
        }

        public ObservableCollection<DestinationPickerButtonViewModel> Buttons
        {
            get { return _buttons; }
            set { SetProperty(ref _buttons, value, "Buttons"); }
        }

        /// <summary>
        /// A plain flag for the view; nothing in this class ties it to whether Buttons is empty.
        /// </summary>
        public bool ShowList
        {
            get { return _showList; }
            set { SetProperty(ref _showList, value, "ShowList"); }
        }

        public string TopText
        {
            get { return _toptext; }
            set { SetProperty(ref _toptext, value, "TopText"); }
        }

    }
}
