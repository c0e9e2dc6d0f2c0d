using System;
using Identity.Product.Services;
using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Model;
using Identity.Product.UI.Controls;
using Identity.Product.UI.Interfaces;

namespace LiteRecorderCommon.SignIn
{
    /// <summary>
    /// Builds the sign-in service's account controller on first use, so IdentitySignIn can be
    /// given another one in tests.
    /// </summary>
    public delegate IAccountController CreateAccountController(
        ProductData productData,
        UserProfile userProfile,
        IUserAction userAction,
        IAccountListener listener,
        IContentProvider contentProvider,
        SignInControl signInControl,
        object owner,
        IntPtr parentWindow,
        object reserved,
        AccountController.ServerEnum server);
}
