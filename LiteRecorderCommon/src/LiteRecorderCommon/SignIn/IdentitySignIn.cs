/*
 * Drives sign-in through the identity library's account controller, which is built lazily from
 * product data, the account listener and the content provider. Starting a sign-in calls the
 * controller and then waits on a TaskCompletionSource. That wait ends through the listener's
 * SignInCompleted event, an auth code arriving through the single-instance channel, or
 * cancellation. Completing it also raises ExternalInteractionCompleted so the UI can come forward.
 * The user profile is cached after sign-in, after sign-out and at app close, and restored from
 * cache on TryRestoreSavedToken.
 */
using Identity.Product.Services;
using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Model;
using Identity.Product.UI.Controls;
using Identity.Product.UI.Interfaces;
using LiteRecorderCommon.Settings;
using LiteRecorderInterfaces;
using SnagitLite;
using SnagitLite.Startup;
using System;
using System.Threading;
using System.Threading.Tasks;
using TechSmith.ExtensibilityFramework.Plugins;
using Identity.Product.Services.Extensions;
using TechSmith.CloudServices.Api.OAuth;

namespace LiteRecorderCommon.SignIn
{
	public class IdentitySignIn : ISignInManager
	{
		public event EventHandler ExternalInteractionCompleted;

		public IdentitySignIn(
			IStartupParams startupParams,
			IEnvironmentHelper environmentHelper,
			IIdentityAccountListener accountListener,
			IContentProvider contentProvider,
			ISingleInstance singleInstance,
			ISettingsDirectoryResolver settingsDirectory,
			ILogger log,
			ISnagitLiteApp app,
			CreateAccountController createAccountController)
		{
			_startupParams = startupParams;
			_environmentHelper = environmentHelper;
			_accountListener = accountListener;
			_contentProvider = contentProvider;
			_log = log;

			// Lazy defers building the controller, so construction does not touch the identity
			// library. The first member that needs it, including the app-closing handler, creates
			// it.
			_accountController = new Lazy<IAccountController>(InitializeAccountController);
			_cacheDir = settingsDirectory.Resolve();
			_createAccountController = createAccountController;
			_accountListener.SignInCompleted += OnSignInCompleted;
			// An auth code delivered to the running instance completes sign-in here as well as
			// through the listener callbacks.
			singleInstance.AuthCodeReceived += OnAuthCodeReceived;
			app.AppClosing += OnAppClosing;
		}

		/// <summary>
		/// Exchanges the received code and then reports Authenticated or Error depending on whether
		/// the controller now says it is signed in.
		/// </summary>
		private async void OnAuthCodeReceived(object sender, AuthCodeReceivedEventArgs e)
		{
			_log.Log("OnAuthCodeRecieved");
			await _accountController.Value.CompleteAuthenticationAsync(e.AuthCode);
			_log.Log("Auth code sent...");
			OnSignInCompleted(this, _accountController.Value.IsSignedIn()
				? new SignInCompletedEventArgs(SignInCompletedStatus.Authenticated)
				: new SignInCompletedEventArgs(SignInCompletedStatus.Error, "The sign-in code was not accepted"));
		}

		private void OnSignInCompleted(object sender, SignInCompletedEventArgs e)
		{
			// The field is null until a sign-in starts. TrySetResult ignores later calls once the
			// task is completed, so only the first outcome of a sign-in counts.
			_signInTask?.TrySetResult(e);

			ExternalInteractionCompleted?.Invoke(this, EventArgs.Empty);
		}

		private void OnAppClosing(object sender, AppClosingEventArgs e)
		{
			_accountController.Value.CacheUserProfile();
		}


		private void StartSignIn()
		{
			_log.Log("Starting sign in...");
			// Any earlier pending wait is ended as Cancelled before it is replaced, so a previous
			// StartSignInAsync caller does not wait forever.
			_signInTask?.TrySetResult(new SignInCompletedEventArgs(SignInCompletedStatus.Cancelled));
			_signInTask = new TaskCompletionSource<SignInCompletedEventArgs>();
			// Not awaited: the outcome arrives through the listener event or the auth-code
			// handler.
			_accountController.Value.SignInAsync();
		}

		public string GetAccessToken()
		{
			return _accountController.Value.GetToken(AccountController.TokenEnum.Access);
		}

		public OAuthAuthenticationInfo GetAuthenticationInfo()
		{
			// The client secret is empty, and the token providers are lambdas, so each call reads
			// the controller's current access or refresh token rather than a copy taken now.
			return new OAuthAuthenticationInfo(
				_environmentHelper.GetClientId(_startupParams.Host),
				string.Empty,
				_environmentHelper.GetStsUrl(_startupParams.Host),
				() => _accountController.Value.GetToken(AccountController.TokenEnum.Access),
				() => _accountController.Value.GetToken(AccountController.TokenEnum.Refresh),
				() => _accountController.Value.GetFullAccessToken()?.RefreshToken);
		}

		public string UserName => _accountController.Value.ProfileData.User.DisplayName;

		public string UserEmail => _accountController.Value.ProfileData.User.EmailAddress;

		/// <summary>
		/// Derived on every read from the controller, so it reflects sign-out or token restore
		/// immediately.
		/// </summary>
		public SignInStatus Status => _accountController.Value.IsSignedIn()
			? SignInStatus.SignedIn
			: SignInStatus.SignedOut;

		private ProductData CreateProductData()
		{
			// LanguageCode uses the Windows three-letter UI language name, for example ENU for
			// en-US. ProfileCacheFolder is the resolved settings directory used for profile
			// caching.
			var productData = new ProductData
				              {
					              ProductColors = new ProductData.Colors(),
					              Credentials = new OAuth2Credentials
						                            {
							                            ClientIdentifier = _environmentHelper.GetClientId(_startupParams.Host),
							                            ClientSecretKey = string.Empty
						                            },
					              Name = LiteRecorderRes.Resources.ProductName,
					              LanguageCode = Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName,
					              Version = "2.0.5.553",
					              ProfileCacheFolder = _cacheDir
				              };
			// Scopes are added after the initializer because Credentials.Scopes is filled in place
			// rather than assigned.
			productData.Credentials.Scopes.AddRange(_environmentHelper.Scopes);

			return productData;
		}

		private UserProfile CreateUserProfile()
		{
			return new UserProfile();
		}

		private IAccountController InitializeAccountController()
		{
			return _createAccountController(
				CreateProductData(),
				CreateUserProfile(),
				new IdentityAction(),
				_accountListener,
				_contentProvider,
				SignInControl.GlobalSignInControl,
				null,
				IntPtr.Zero,
				null,
				_environmentHelper.ToServerEnum(_startupParams.Host));
		}

		public async Task<SignInResult> StartSignInAsync(bool forceReload, CancellationToken cancellationToken)
		{
			StartSignIn();

			// A cancelled token ends the wait as a cancelled sign-in.
			var signInTask = _signInTask;
			// The pending source is copied to a local so the cancellation callback completes this
			// call's wait even if another StartSignIn replaces the field. Disposing the
			// registration stops a later cancel from touching it.
			using var registration = cancellationToken.Register(() => signInTask.TrySetResult(new SignInCompletedEventArgs(SignInCompletedStatus.Cancelled)));
			var result = await signInTask.Task;
			_log.Log($"Sign in completed : {result.Status} - {result.Message}");

			// Only Error and Refused become failures. Cancelled and Authenticated both fall
			// through, and the final status comes from the controller, so Authenticated while the
			// controller is not signed in yields Cancelled.
			if (result.Status == SignInCompletedStatus.Error || result.Status == SignInCompletedStatus.Refused)
			{
				return new SignInResult(SignInResultStatus.Error, null, new Exception(result.Message));
			}

			// The profile is cached after any non-error outcome, including a cancelled one.
			_accountController.Value.CacheUserProfile();

			return new SignInResult(Status == SignInStatus.SignedIn ? SignInResultStatus.Succeeded : SignInResultStatus.Cancelled, null, null);
		}

		public Task<SignInStatus> TryRestoreSavedToken()
		{
			// Restoring runs synchronously, and the resulting status is wrapped in a completed
			// task.
			_accountController.Value.RestoreUserProfileFromCache();

			return Task.FromResult(Status);
		}

		public void SignOut()
		{
			_accountController.Value.SignOut(true);
			// The cache is rewritten right after sign-out, as it is after sign-in and at app
			// close.
			_accountController.Value.CacheUserProfile();
		}

		private Lazy<IAccountController> _accountController;

		private readonly IStartupParams _startupParams;

		private readonly IEnvironmentHelper _environmentHelper;

		private readonly IIdentityAccountListener _accountListener;

		private readonly IContentProvider _contentProvider;

		private readonly ILogger _log;

		private readonly string _cacheDir;

		private readonly CreateAccountController _createAccountController;

		private TaskCompletionSource<SignInCompletedEventArgs> _signInTask;
	}


	/// <summary>
	/// Outcome returned to sign-in callers. StartSignInAsync always passes a null token provider
	/// and sets Error only for the error status.
	/// </summary>
	public class SignInResult
	{
		public SignInResult (
			SignInResultStatus status,
			IOauth2AccessTokenProvider accessTokenProvider,
			Exception error )
		{
			Status = status;
			AccessTokenProvider = accessTokenProvider;
			Error = error;
		}

		public SignInResultStatus Status { get; private set; }

		public IOauth2AccessTokenProvider AccessTokenProvider { get; private set; }

		public Exception Error { get; private set; }
	}
}
