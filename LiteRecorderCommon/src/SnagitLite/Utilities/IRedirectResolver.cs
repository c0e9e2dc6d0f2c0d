/*
 * Resolves a redirecting URL to its target URL asynchronously.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace SnagitLite.Utilities
{
    public interface IRedirectResolver
    {
        Task<string> GetRedirectTargetAsync(string redirectUrl);
    }
}
