/*
 * Gives the identity library its sign-in, sign-out and redirect URIs. The redirect links are fixed
 * custom-scheme addresses, and the sign-in and sign-out links come from the environment helper's
 * per-host URLs.
 */
using System;
using System.Web;
using Identity.Product.UI.Interfaces;
using SnagitLite.Startup;

namespace LiteRecorderCommon.SignIn
{
	public partial class IdentityContentProvider : IContentProvider
	{
		public IdentityContentProvider(
			IStartupParams startupParams,
			IEnvironmentHelper environmentHelper)
		{
			_startupParams = startupParams;
			_environmentHelper = environmentHelper;
		}

		public Uri GetRedirectLink()
		{
			return new Uri("tsc-recorder://auth");
		}

		public Uri GetSignInLink(bool isTrial)
		{
			var builder = 
				new UriBuilder(_environmentHelper.GetAuthBaseUrl(_startupParams.Host));
			builder.Path = "authorize";

			// Parsing the base URL's existing query first keeps any parameters it already has when
			// these are added.
			var query = HttpUtility.ParseQueryString(builder.Query);
			query["response_type"] = "code";
			query["code_challenge_method"] = "S256";
			query["audience"] = "https://apis.example";
			builder.Query = query.ToString();

			return builder.Uri;
		}

		public Uri GetSignOutLink()
		{ 
			return new Uri(_environmentHelper.GetSignOutLink(_startupParams.Host));
		}

		public Uri GetSignOutRedirectLink()
		{
			return new Uri("tsc-recorder://signout");
		}

		private readonly IStartupParams _startupParams;

		private readonly IEnvironmentHelper _environmentHelper;
	}
}
