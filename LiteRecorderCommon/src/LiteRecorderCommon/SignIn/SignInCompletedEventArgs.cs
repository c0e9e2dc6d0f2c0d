/*
 * Immutable sign-in outcome carrying a status and a message that is an empty string when none is
 * given.
 */
using System;

namespace LiteRecorderCommon.SignIn
{
	public class SignInCompletedEventArgs : EventArgs
	{
		public SignInCompletedEventArgs(SignInCompletedStatus status, string message = "")
		{
			Status = status;
			Message = message;
		}

		public SignInCompletedStatus Status { get; }

		public string Message { get; }
	}
}
