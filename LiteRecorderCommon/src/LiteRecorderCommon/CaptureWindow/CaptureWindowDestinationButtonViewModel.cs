/*
 * Holds the label, checked state and command of one destination button as bindable properties,
 * each setter passing through SetProperty on the base view model so bound views can refresh.
 */
using System.Windows.Input;
using WPFCommonViewModel.ViewModel;

namespace LiteRecorderCommon.CaptureWindow
{
    public class CaptureWindowDestinationButtonViewModel : ViewModelBase
    {
        private string _text;
        private ICommand _command;
        private bool _checked;

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        /// <summary>
        /// Nothing in this class keeps only one button checked among several.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set { SetProperty(ref _checked, value); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { SetProperty(ref _command, value); }
        }
    }
}
