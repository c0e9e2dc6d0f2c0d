using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Identity.Product.Services;
using Identity.Product.Services.Model;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using SnagitLite.Startup;
using Xunit;

namespace LiteRecorder.Tests.SignIn
{
    // IdentitySignIn and SingleInstance name WPF types on their paths (ISnagitLiteApp, Application),
    // so these tests follow the sign-in from the browser's link to the listener and the plugins' context.
    public class SignInTests
    {
        readonly IdentityAccountListener _listener = new IdentityAccountListener(new NullLog());
        readonly List<SignInCompletedStatus> _reported = new List<SignInCompletedStatus>();
        readonly SignInContext _context;
        int _userSignedIn;

        public SignInTests()
        {
            _listener.SignInCompleted += (sender, e) => _reported.Add(e.Status);
            _context = new SignInContext(new FakeSignIn(), _listener);
            _context.UserSignedIn += (sender, e) => _userSignedIn++;
        }

        [Fact]
        public async Task BrowserCodeOnTheRedirectLinkSignsInAndTellsThePlugins()
        {
            // The sign-in page sends the browser to the redirect link with the code; that link is a launch argument.
            string link = new IdentityContentProvider(null, null).GetRedirectLink() + "?code=abc";
            var launch = new StartupParams(new CommandLineParamsSource(new[] { link }));

            var controller = new AccountController(new ProductData(), new UserProfile(), null,
                _listener, null, null, null, IntPtr.Zero, null, AccountController.ServerEnum.Live);
            await controller.CompleteAuthenticationAsync(launch.AuthCode);

            Assert.Equal("Authenticated", string.Join(",", _reported));
            Assert.Equal(1, _userSignedIn);
        }

        [Fact]
        public void RefusedOrCancelledSignInEndsTheWaitWithoutSigningIn()
        {
            var messages = new List<string>();
            _listener.SignInCompleted += (sender, e) => messages.Add(e.Message);

            _listener.OnSignInRefused();
            _listener.OnSignInError("server down");
            _listener.OnSignInCanceled();

            Assert.Equal("Refused,Error,Cancelled", string.Join(",", _reported));
            Assert.Equal<string>(new[] { "Sign in refused", "server down", "" }, messages);
            Assert.Equal(0, _userSignedIn);
        }
    }
}
