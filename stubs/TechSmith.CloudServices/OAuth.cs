// Stand-in for the outside library TechSmith.CloudServices.Api.OAuth: the token types of the
// cloud services' sign-in.
namespace TechSmith.CloudServices.Api.OAuth
{
    public class TechSmithAccessToken
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }

    /// <summary>Hands out a current access token.</summary>
    public interface IOauth2AccessTokenProvider
    {
    }
}
