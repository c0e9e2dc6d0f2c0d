/*
 * Adapts the sign-in manager to the extensibility framework's sign-in context. It passes through
 * the manager's OAuth authentication info and reports signed in when the manager's status is
 * SignedIn.
 */
using System;
using LiteRecorderCommon.SignIn;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.Upload.Knowmia
{
	public partial class SignInContext : ISignInContext<OAuthAuthenticationInfo>
	{
		public SignInContext ( ISignInManager manager )
		{
			_manager = manager;
		}

		public event EventHandler<EventArgs> UserSignedIn;

		public OAuthAuthenticationInfo GetAuthenticationInfo ( )
		{
			return _manager.GetAuthenticationInfo ( );
		}

		public bool IsSignedIn ( )
		{
			return _manager.Status == SignInStatus.SignedIn;
		}

		ISignInManager _manager;
	}
}
