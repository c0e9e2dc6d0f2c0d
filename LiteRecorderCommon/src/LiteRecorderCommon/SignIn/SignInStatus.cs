/*
 * The user's sign-in state, as reported by ISignInManager.Status and TryRestoreSavedToken.
 */
namespace LiteRecorderCommon.SignIn
{
    public enum SignInStatus
    {
        SignedIn,
        Disconnected,
        SignedOut,
    }
}
