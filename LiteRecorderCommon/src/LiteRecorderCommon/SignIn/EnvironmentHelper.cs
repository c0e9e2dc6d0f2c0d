/*
 * Maps each Host environment (Dev, Stage, Live) to its sign-in client id, login base URL, token
 * endpoint, sign-out URL and account-server value. It also supplies the fixed list of OAuth scopes
 * requested at sign-in. Every getter indexes its dictionary directly, so a Host with no entry
 * throws KeyNotFoundException. All five maps hold the same three hosts.
 */
using System.Collections.Generic;
using Identity.Product.Services;

namespace LiteRecorderCommon.SignIn
{
	public class EnvironmentHelper : IEnvironmentHelper
	{
		/// <summary>
		/// Returns the same list instance on every call; IdentitySignIn copies its items into the
		/// product credentials rather than keeping the list.
		/// </summary>
		public IList<string> Scopes => _scopes;

		public string GetClientId(Host env)
		{
			return _clientIds[env];
		}

		public string GetAuthBaseUrl(Host env)
		{
			return _authBaseUrls[env];
		}

		public string GetStsUrl(Host env)
		{
			return _tokenUrls[env];
		}

		public string GetSignOutLink(Host env)
		{
			return _signOutUrls[env];
		}

		public AccountController.ServerEnum ToServerEnum(Host env)
		{
			return _serverEnum[env];
		}

		/// <summary>
		/// Scopes granted to the sign-in client. offline_access is the standard OAuth request for a
		/// refresh token, which the token storage and the refresh-token providers in the
		/// authentication info depend on.
		/// </summary>
		private readonly List<string> _scopes = new List<string>
		{
			"tsc.feedback",
			"tsc.screencast.folder.read",
			"tsc.screencast.folder.write",
			"tsc.screencast.user.read",
			"tsc.screencast.mediaset.read",
			"tsc.screencast.mediaset.write",
			"tsc.screencast.mediaset.delete",
			"tsc.screencast.upload.write",
			"tsc.screencast.upload.read",
			"tsc.screencast.media.read",
			"tsc.screencast.media.delete",
			"tsc.entitlements.read",
			"offline_access"
		};

		private readonly Dictionary<Host, string> _clientIds =
		   new Dictionary<Host, string>
		   {
			   {Host.Dev, "<dev-client-id>"},
			   {Host.Stage, "<stage-client-id>"},
			   {Host.Live, "<live-client-id>"}
		   };

		private readonly Dictionary<Host, string> _authBaseUrls =
			new Dictionary<Host, string>
			{
				{Host.Dev, "https://login.dev.example"},
				{Host.Stage, "https://login.stage.example"},
				{Host.Live, "https://login.example"}
			};

		/// <summary>
		/// Each token endpoint is the host's auth base URL plus /oauth/token. IdentitySignIn passes
		/// it as the STS URL in the authentication info.
		/// </summary>
		private readonly Dictionary<Host, string> _tokenUrls =
		   new Dictionary<Host, string>
		   {
			   {Host.Dev, "https://login.dev.example/oauth/token"},
			   {Host.Stage, "https://login.stage.example/oauth/token"},
			   {Host.Live, "https://login.example/oauth/token"}
		   };

		private readonly Dictionary<Host, string> _signOutUrls =
			new Dictionary<Host, string>
			{
				{ Host.Dev, "https://login.dev.example/v2/logout" },
				{ Host.Stage, "https://login.stage.example/v2/logout" },
				{ Host.Live, "https://login.example/v2/logout" }
			};

		/// <summary>
		/// Dev maps to the account controller's DevIntegrationTest server, not a server named Dev.
		/// </summary>
		private readonly Dictionary<Host, AccountController.ServerEnum> _serverEnum =
			new Dictionary<Host, AccountController.ServerEnum>
			{
				{Host.Dev, AccountController.ServerEnum.DevIntegrationTest},
				{Host.Stage, AccountController.ServerEnum.Staging},
				{Host.Live, AccountController.ServerEnum.Live}
			};

	}
}
