/*
 * Holds the command the sign-in window binds to start sign-in. The setter goes through SetProperty
 * with the property name for change notification.
 */
using System.Windows.Input;
using WPFCommonViewModel.ViewModel;

namespace LiteRecorderCommon.SignIn
{
	public class SignInWindowViewModel
		: ViewModelBase
	{
		public ICommand StartSignInCommand
		{
			get { return _startSignInCommand; }
			set { SetProperty ( ref _startSignInCommand, value, "StartSignInCommand" ); }
		}

		private ICommand _startSignInCommand;
	}
}
