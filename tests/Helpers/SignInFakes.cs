using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Entitlements;
using Knowmia.Uploader;
using LiteRecorderCommon.SignIn;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorder.Tests
{
    /// <summary>An account that is signed in until it signs out.</summary>
    class FakeSignIn : ISignInManager
    {
        public SignInStatus Status { get; set; } = SignInStatus.SignedIn;
        public event EventHandler ExternalInteractionCompleted { add { } remove { } }
        public Task<SignInResult> StartSignInAsync(bool forceReload, CancellationToken cancellationToken) => throw new NotSupportedException();
        public Task<SignInStatus> TryRestoreSavedToken() => Task.FromResult(Status);
        public void SignOut() => Status = SignInStatus.SignedOut;
        public string UserName => "user";
        public string UserEmail => "user@host";
        public OAuthAuthenticationInfo GetAuthenticationInfo() => null;
        public string GetAccessToken() => "access-token";
    }

    /// <summary>A test's own entitlement source: it grants what the test adds, and notes the tokens it is asked with.</summary>
    class FakeEntitlements : IEntitlementSource
    {
        public List<Location> Granted = new List<Location>();
        public List<string> Tokens = new List<string>();
        public List<Location> EntitledLocations(string accessToken)
        {
            Tokens.Add(accessToken);
            return Granted;
        }
    }
}
