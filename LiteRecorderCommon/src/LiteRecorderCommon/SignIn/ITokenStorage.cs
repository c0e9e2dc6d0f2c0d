using TechSmith.CloudServices.Api.OAuth;

namespace LiteRecorderCommon.SignIn
{
    /// <summary>
    /// Allows swapping out Token storage management. e.g. if Gramercy becomes releases and replaces Keystone.
    /// </summary>
    public interface ITokenStorage
    {
        /// <summary>
        /// Persists the token so TryRestoreSavedToken can reuse it on a later run.
        /// </summary>
        void StoreToken(TechSmithAccessToken token);
        /// <summary>
        /// Returns the saved token for restoring a session.
        /// </summary>
        TechSmithAccessToken RetrieveToken();
    }
}
