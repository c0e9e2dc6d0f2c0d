using Identity.Product.UI.Interfaces;
using System;

namespace LiteRecorderCommon.SignIn
{
    /// <summary>
    /// This interface allows abstracting over the Identity library's IdentityAccountListener.
    /// </summary>
    public interface IIdentityAccountListener : IAccountListener
    {
        /// <summary>
        /// Raised when an asynchronous sign-in finishes; the args hold the outcome.
        /// </summary>
        event EventHandler<SignInCompletedEventArgs> SignInCompleted;
    }
}
