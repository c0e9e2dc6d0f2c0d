using System.Threading;
using System.Threading.Tasks;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.SignIn
{
    /// <summary>
    /// Owns the online sign-in state and the tokens used for uploads.
    /// </summary>
    public interface ISignInManager
    {
        /// <summary>
        /// Begins an interactive sign-in; forceReload starts it again instead of reusing current
        /// state, and the token can abandon it.
        /// </summary>
        Task<SignInResult> StartSignInAsync(bool forceReload, CancellationToken cancellationToken);

        /// <summary>
        /// Attempts to retrieve and authenticate the saved token.
        /// </summary>
        /// <returns>The result enum of whether the saved token was able to be authenticated</returns>
        Task<SignInStatus> TryRestoreSavedToken();

        /// <summary>
        /// Ends the session; after this, Status reports SignedOut.
        /// </summary>
        void SignOut();

        string UserName { get; }

        string UserEmail { get; }

        /// <summary>
        /// Raised when sign-in work done outside the app, such as in a browser, is finished.
        /// </summary>
        event System.EventHandler ExternalInteractionCompleted;

        /// <summary>
        /// Disconnected differs from SignedOut: a session exists but could not currently be
        /// authenticated.
        /// </summary>
        SignInStatus Status { get; }

        /// <summary>
        /// The calling class shouldn't care if it is an AuthorizedUser or PublicUser.
        /// It always returns a valid AccessToken.
        /// </summary>
        OAuthAuthenticationInfo GetAuthenticationInfo();

        /// <summary>
        /// The calling class should call this only when it requires the AccessToken AFTER having recently
        /// called GetAuthenticationInfo() because it knows it needs AccessToken for an AuthenticatedUser or
        /// RefreshToken when expired
        /// </summary>
        /// <returns>the token to pass in the header of an HTTPS call to cloud services</returns>
        string GetAccessToken();
    }
}
