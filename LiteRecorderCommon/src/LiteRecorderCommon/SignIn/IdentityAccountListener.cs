/*
 * Receives the identity library's account callbacks and logs each one. It turns the four sign-in
 * outcomes (authenticated, canceled, error, refused) into a single SignInCompleted event carrying
 * a status and message. The signed-in, signed-out and scope-mismatch callbacks only log.
 * Surveys-received does nothing.
 */
using System;
using Identity.Product.UI.Interfaces;
using LiteRecorderInterfaces;

namespace LiteRecorderCommon.SignIn
{
	public class IdentityAccountListener : IAccountListener, IIdentityAccountListener
	{
		public IdentityAccountListener(ILogger log)
		{
			_log = log;
		}

		public void OnSignedIn()
		{
			_log.Log("IdentityAccountListener.OnSignedIn");
		}

		public void OnSignedOut()
		{
			_log.Log("IdentityAccountListener.OnSignedOut");
		}

		public void OnScopeMismatch(bool clientMismatch, bool cachedMismatch)
		{
			_log.Log($"IdentityAccountListener.OnScopeMismatch - clientMismatch:{clientMismatch}, cachedMismatch:{cachedMismatch}");
		}

		public void OnSignInAuthenticated()
		{
			_log.Log("IdentityAccountListener.OnSignInAuthenticated");
			SignInCompleted?.Invoke(this, new SignInCompletedEventArgs(SignInCompletedStatus.Authenticated));
		}

		public void OnSignInCanceled()
		{
			_log.Log("IdentityAccountListener.OnSignInCanceled");
			SignInCompleted?.Invoke(this, new SignInCompletedEventArgs(SignInCompletedStatus.Cancelled));
		}

		public void OnSignInError(string message)
		{
			_log.Log("IdentityAccountListener.OnSignInError - " + message);
			SignInCompleted?.Invoke(this, new SignInCompletedEventArgs(SignInCompletedStatus.Error, message));
		}

		public void OnSignInRefused()
		{
			_log.Log("IdentityAccountListener.OnSignInRefused");
			// Refused gets a fixed message because IdentitySignIn turns Error and Refused into an
			// exception built from this text.
			SignInCompleted?.Invoke(this, new SignInCompletedEventArgs(SignInCompletedStatus.Refused, "Sign in refused"));
		}

		public void OnSurveysReceived()
		{
		}

		/// <summary>
		/// IdentitySignIn subscribes in its constructor to complete its pending sign-in wait.
		/// </summary>
		public event EventHandler<SignInCompletedEventArgs> SignInCompleted;

		private readonly ILogger _log;
	}
}
