/*
 * Startup parameters: launch origin and flags, host and auth code, plus key-based upload lookups
 * inherited from IUploadParamsSource.
 */
using LiteRecorderCommon.SignIn;

namespace SnagitLite.Startup
{
    public interface IStartupParams : IUploadParamsSource
    {
        bool LaunchedFromBrowser { get; }
        LaunchSource LaunchSource { get; }

        bool IsScript { get; }
        bool StartupInBackground { get; }

        Host Host { get; }
        string AuthCode { get; }
    }

    public enum LaunchSource
    {
        Desktop,
        Screencast,
        Knowmia,
        Auth0
    }
}
