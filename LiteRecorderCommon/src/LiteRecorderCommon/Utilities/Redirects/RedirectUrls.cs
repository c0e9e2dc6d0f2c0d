namespace LiteRecorderCommon.Utilities.Redirects
{
    /// <summary>
    /// The links lead to this machine, so no product server is reached. Setting.UpdateUrl, when
    /// set, is used instead of the update links.
    /// </summary>
    public class RedirectUrls : IRedirectUrls
    {
        private const string ThisMachine = "http://localhost/relayrecorder/";

        public string PrivacyPolicyUrl => ThisMachine + "privacy";
        public string ContactSupportUrl => ThisMachine + "support";
        public string UpdateUrl => ThisMachine + "releases";
        public string Win7UpdateUrl => ThisMachine + "releases-win7";
    }
}
