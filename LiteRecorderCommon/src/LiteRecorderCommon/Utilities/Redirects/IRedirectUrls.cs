/*
 * Read-only URL strings for privacy policy, contact support and update links; Win7UpdateUrl is a
 * separate update entry.
 */
namespace LiteRecorderCommon.Utilities.Redirects
{
    public interface IRedirectUrls
    {
        string PrivacyPolicyUrl { get; }
        string ContactSupportUrl { get; }
        string UpdateUrl { get; }
        string Win7UpdateUrl { get; }
    }
}
