/*
 * Shows the modal sign-in window and returns whether sign-in succeeded once it closes. The
 * window's command starts sign-in through the sign-in manager. While it runs, the manager's
 * ExternalInteractionCompleted event brings the window to the front. Success closes the window, an
 * error shows a message box, and a cancel leaves the window open for another try.
 */
using System;
using System.Windows;
using LiteRecorderRes;
using SnagitLite;
using SnagitLite.SignIn;
using WPFCommonViewModel.Command;

namespace LiteRecorderCommon.SignIn
{
	public class SignInUI : ISignInUI
	{
		private SnagitLite.SignIn.ISignInWindow _signInWindow;

		/// <summary>
		/// Reset on each dialog and each attempt; only a Succeeded result sets it to true.
		/// </summary>
		private bool _showDialogResult;

		private readonly ISignInManager _signInManager;

		private readonly IUIFactory _uiFactory;

		private readonly IMessageBox _messageBox;

		public SignInUI(ISignInManager signInManager, IUIFactory uiFactory, IMessageBox messageBox)
		{
			_signInManager = signInManager;
			_uiFactory = uiFactory;
			_messageBox = messageBox;
		}

		public bool ShowDialog(Window owner)
		{
			_showDialogResult = false;

			var viewModel = new SignInWindowViewModel
			{
				StartSignInCommand = new RelayCommand(StartSignIn)
			};

			_signInWindow = _uiFactory.CreateSignInWindow();
			_signInWindow.Owner = owner;
			_signInWindow.DataContext = viewModel;

			_signInWindow.ShowDialog();

			// Cleared after the modal call returns, so ActivateCurrentDialog reports no open
			// dialog and later sign-in results skip the closed window through the null checks.
			_signInWindow = null;

			return _showDialogResult;
		}

		private async void StartSignIn()
		{
			_showDialogResult = false;
			_signInManager.ExternalInteractionCompleted += SignInManager_ExternalInteractionCompleted;

			var result = await _signInManager.StartSignInAsync(false, System.Threading.CancellationToken.None);

			switch (result.Status)
			{
				case SignInResultStatus.Succeeded:
					_showDialogResult = true;
					_signInWindow?.Close();
					break;

				case SignInResultStatus.Cancelled:
					break;

				case SignInResultStatus.Error:
					// The as cast gives null if the window is not a Window or has already been
					// cleared.
					_messageBox.ShowModal(
						_signInWindow as Window,
						Resources.SignInFailedTitle,
						string.Format(Resources.SignInFailedMessage, result.Error.Message),
						MessageBoxButton.OK
					);
					break;
			}

			// Unsubscribing after each attempt keeps repeated clicks from piling up handlers on
			// the shared manager.
			_signInManager.ExternalInteractionCompleted -= SignInManager_ExternalInteractionCompleted;
		}

		private void SignInManager_ExternalInteractionCompleted(object sender, EventArgs e)
		{
			_signInWindow?.Activate();
		}

		/// <summary>
		/// Brings the sign-in dialog forward and returns true only while ShowDialog is in its modal
		/// call.
		/// </summary>
		public bool ActivateCurrentDialog()
		{
			_signInWindow?.Activate();
			return (_signInWindow != null);
		}
	}
}
