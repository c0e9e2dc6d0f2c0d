/*
 * Passes the sign-in manager's state to upload plugins as OAuth info and turns authenticated
 * sign-ins from the account listener into a UserSignedIn event. Interactive sign-in and
 * reauthorization throw NotSupportedException.
 */
using LiteRecorderCommon.SignIn;
using TechSmith.ExtensibilityFramework.Plugins;
using static TechSmith.ExtensibilityFramework.Plugins.OAuthAuthenticationInfo;

namespace LiteRecorderCommon.Upload
{
    public class SignInContext : ISignInContext<OAuthAuthenticationInfo>
    {
        private ISignInManager _manager;

        public SignInContext(ISignInManager manager, IIdentityAccountListener accountListener)
        {
            _manager = manager;
            // The handler captures this, so the listener keeps this context alive while it lives.
            // Only Authenticated completions raise UserSignedIn, and other statuses are ignored.
            accountListener.SignInCompleted += (sender, e) =>
            {
                if (e.Status == SignInCompletedStatus.Authenticated)
                {
                    UserSignedIn?.Invoke(this, System.EventArgs.Empty);
                }
            };
        }

        #region Implementation of ISignInContext<TSignInInfo>

        public event System.EventHandler<System.EventArgs> UserSignedIn;

        public void ForceReauthorization()
        {
            // Callers cannot use this to refresh credentials, because the call always throws.
            throw new System.NotSupportedException();
        }

        public void LaunchSignIn()
        {
            throw new System.NotSupportedException();
        }

        public OAuthAuthenticationInfo GetAuthenticationInfo()
        {
            return _manager.GetAuthenticationInfo();
        }

        public bool IsSignedIn()
        {
            // Only the SignedIn status counts, and every other manager status reports false.
            return _manager.Status == SignInStatus.SignedIn;
        }

        #endregion
    }
}
