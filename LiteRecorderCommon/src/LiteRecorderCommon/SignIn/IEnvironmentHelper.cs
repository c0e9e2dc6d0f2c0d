using System.Collections.Generic;
using static Identity.Product.Services.AccountController;

namespace LiteRecorderCommon.SignIn
{
    /// <summary>
    /// Online environment selected for sign-in and service URLs.
    /// </summary>
    public enum Host { Dev, Stage, Live }

    /// <summary>
    /// Maps each Host to its identity endpoints and client id, so switching environments needs no
    /// other code change.
    /// </summary>
    public interface IEnvironmentHelper
    {
        /// <summary>
        /// List of scopes currently needed by SnagitLite.
        /// This list does not change with the environment.
        /// </summary>
        IList<string> Scopes { get; }

        /// <summary>
        /// Client id used for sign-in against the given environment.
        /// </summary>
        string GetClientId (Host env);

        /// <summary>
        /// To be used when Gramercy is the Identity library of choice.
        /// </summary>
        string GetAuthBaseUrl(Host env);

        /// <summary>
        /// To be used when Keystone is the Identity library of choice.
        /// </summary>
        string GetStsUrl(Host env);

        /// <summary>
        /// To be used when Keystone is the Identity library of choice.
        /// </summary>
        string GetSignOutLink(Host env);

        /// <summary>
        /// To be used when Keystone is the Identity library of choice.
        /// </summary>
        ServerEnum ToServerEnum(Host env);
    }
}
