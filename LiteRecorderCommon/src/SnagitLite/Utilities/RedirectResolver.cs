/*
 * Follows an HTTP redirect with a GET request and returns the final address with its query string
 * removed, or an empty string if no final address is known.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace SnagitLite.Utilities
{
    class RedirectResolver : IRedirectResolver
    {
        public async Task<string> GetRedirectTargetAsync(string redirectUrl)
        {
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(redirectUrl);
                var redirect = response?.RequestMessage?.RequestUri;

                if (redirect == null)
                {
                    return string.Empty;
                }

                // For example, a final address ending in ?a=1 is cut at the first occurrence of
                // that query text.
                return string.IsNullOrEmpty(redirect.Query)
                    ? redirect.OriginalString
                    : redirect.OriginalString.Substring(0, redirect.OriginalString.IndexOf(redirect.Query));
            }
        }
    }
}
