// Stand-in for the outside libraries Identity.Product.Services and Identity.Product.UI (the
// sign-in service's client). The account controller signs in a local profile (the Windows user)
// when asked, signs out, caches the profile in the product's profile folder and restores it, and
// reports each step to the account listener. No server is reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Model;
using Identity.Product.UI.Controls;
using Identity.Product.UI.Interfaces;
using TechSmith.CloudServices.Api.OAuth;

namespace Identity.Product.Services
{
    public class AccountController : IAccountController
    {
        public enum TokenEnum
        {
            Access,
            Refresh,
        }

        public enum ServerEnum
        {
            DevIntegrationTest,
            Staging,
            Live,
        }

        const string CacheFile = "profile.cache";
        readonly ProductData _product;
        readonly IAccountListener _listener;
        TechSmithAccessToken _token;

        public AccountController(ProductData productData, UserProfile userProfile, IUserAction userAction,
            IAccountListener listener, IContentProvider contentProvider, SignInControl signInControl,
            object owner, IntPtr parentWindow, object reserved, ServerEnum server)
        {
            _product = productData;
            ProfileData = userProfile;
            _listener = listener;
        }

        public UserProfile ProfileData { get; }

        public bool IsSignedIn() => _token != null;

        /// <summary>Signs in the local profile, after the caller has had the chance to start waiting.</summary>
        public async Task SignInAsync()
        {
            await Task.Yield();
            SignInLocalProfile();
        }

        /// <summary>Completes a sign-in with the code the sign-in page handed back.</summary>
        public Task CompleteAuthenticationAsync(string code)
        {
            if (!string.IsNullOrEmpty(code))
                SignInLocalProfile();
            return Task.CompletedTask;
        }

        public string GetToken(TokenEnum token)
            => token == TokenEnum.Access ? _token?.AccessToken : _token?.RefreshToken;

        public TechSmithAccessToken GetFullAccessToken() => _token;

        /// <summary>Signs out; clearProfile also forgets the user's name and e-mail.</summary>
        public void SignOut(bool clearProfile)
        {
            _token = null;
            if (clearProfile)
                ProfileData.User = new UserInfo();
            _listener.OnSignedOut();
        }

        /// <summary>Writes the signed-in profile to the profile folder, or removes it when signed out.</summary>
        public void CacheUserProfile()
        {
            var path = Path.Combine(_product.ProfileCacheFolder, CacheFile);
            if (_token == null)
            {
                if (File.Exists(path))
                    File.Delete(path);
                return;
            }
            Directory.CreateDirectory(_product.ProfileCacheFolder);
            File.WriteAllLines(path, new[] { ProfileData.User.DisplayName, ProfileData.User.EmailAddress, _token.AccessToken, _token.RefreshToken });
        }

        public void RestoreUserProfileFromCache()
        {
            var path = Path.Combine(_product.ProfileCacheFolder, CacheFile);
            if (!File.Exists(path))
                return;
            var lines = File.ReadAllLines(path);
            if (lines.Length < 4)
                return;
            ProfileData.User = new UserInfo { DisplayName = lines[0], EmailAddress = lines[1] };
            _token = new TechSmithAccessToken { AccessToken = lines[2], RefreshToken = lines[3] };
            _listener.OnSignedIn();
        }

        void SignInLocalProfile()
        {
            ProfileData.User = new UserInfo { DisplayName = Environment.UserName, EmailAddress = $"{Environment.UserName}@{Environment.MachineName}" };
            _token = new TechSmithAccessToken { AccessToken = Guid.NewGuid().ToString("N"), RefreshToken = Guid.NewGuid().ToString("N") };
            _listener.OnSignInAuthenticated();
            _listener.OnSignedIn();
        }
    }
}

namespace Identity.Product.Services.Interfaces
{
    public interface IAccountController
    {
        UserProfile ProfileData { get; }
        bool IsSignedIn();
        Task SignInAsync();
        Task CompleteAuthenticationAsync(string code);
        string GetToken(AccountController.TokenEnum token);
        TechSmithAccessToken GetFullAccessToken();
        void SignOut(bool clearProfile);
        void CacheUserProfile();
        void RestoreUserProfileFromCache();
    }
}

namespace Identity.Product.Services.Model
{
    public class ProductData
    {
        public class Colors
        {
        }

        public Colors ProductColors { get; set; }
        public OAuth2Credentials Credentials { get; set; }
        public string Name { get; set; }
        public string LanguageCode { get; set; }
        public string Version { get; set; }
        /// <summary>The folder the signed-in profile is cached in.</summary>
        public string ProfileCacheFolder { get; set; }
    }

    public class OAuth2Credentials
    {
        public string ClientIdentifier { get; set; }
        public string ClientSecretKey { get; set; }
        public ICollection<string> Scopes { get; } = new List<string>();
    }

    public class UserProfile
    {
        public UserInfo User { get; set; } = new UserInfo();
    }

    public class UserInfo
    {
        public string DisplayName { get; set; } = string.Empty;
        public string EmailAddress { get; set; } = string.Empty;
    }
}

namespace Identity.Product.Services.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }
}

namespace Identity.Product.UI.Controls
{
    /// <summary>The sign-in service's own sign-in view (the stand-in has none to show).</summary>
    public class SignInControl
    {
        public static SignInControl GlobalSignInControl { get; } = new SignInControl();
    }
}

namespace Identity.Product.UI.Interfaces
{
    public interface IAccountListener
    {
        void OnSignedIn();
        void OnSignedOut();
        void OnScopeMismatch(bool clientMismatch, bool cachedMismatch);
        void OnSignInAuthenticated();
        void OnSignInCanceled();
        void OnSignInError(string message);
        void OnSignInRefused();
        void OnSurveysReceived();
    }

    /// <summary>The links of the sign-in pages.</summary>
    public interface IContentProvider
    {
        Uri GetRedirectLink();
        Uri GetSignInLink(bool isTrial);
        Uri GetSignOutLink();
        Uri GetSignOutRedirectLink();
    }

    public class UnlockContext
    {
    }

    /// <summary>Unlocking with a key.</summary>
    public interface IUnlocker
    {
        bool UnlockThreadSafe(string key, UnlockContext unlockContext);
        void LostKey();
    }

    /// <summary>Trial and purchase actions.</summary>
    public interface ITrialManager
    {
        bool ExtendTrial();
        bool TrialReset();
        void OnTrialWelcomeComplete();
        void Purchase();
        void Subscribe();
    }

    /// <summary>Account actions the user starts.</summary>
    public interface IUserAction
    {
        void ContactUs();
        void GiveFeedback();
        void ShowMyAccount();
    }
}
