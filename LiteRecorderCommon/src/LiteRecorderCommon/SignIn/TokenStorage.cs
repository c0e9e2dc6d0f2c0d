/*
 * Persists only the refresh token, encrypted, in the settings store. When read back, it rebuilds a
 * token object holding just that refresh token.
 */
using LiteRecorderCommon.Encryption;
using SnagitLite.Settings;
using System.Security.Cryptography;
using TechSmith.CloudServices.Api.OAuth;

namespace LiteRecorderCommon.SignIn
{
	public class TokenStorage : ITokenStorage
	{
		public TokenStorage(
			ISettings settings,
			ITSCEncryption encryption)
		{
			_settings = settings;
			_encryption = encryption;
		}

		public void StoreToken(TechSmithAccessToken token)
		{
			_settings.Set(Setting.RefreshToken, _encryption.Encrypt(token?.RefreshToken));
		}

		public TechSmithAccessToken RetrieveToken()
		{
			try
			{
				var refreshToken =	_encryption.Decrypt(_settings.Get<string>(Setting.RefreshToken));

				// An empty decrypted value, or a decryption failure caught below, means no saved
				// token, so null is returned.
				return string.IsNullOrEmpty(refreshToken) 
					? null
					: new TechSmithAccessToken { RefreshToken = refreshToken };
			}
			catch (CryptographicException)
			{
				return null;
			}
		}

		private readonly ISettings _settings;

		private readonly ITSCEncryption _encryption;
	}
}
