/*
 * Parses startup arguments once, in the constructor, into flags, a target host and a launch
 * source, and keeps the query string of a protocol-handler argument for later lookups. The
 * background and script flags need an exact, case-insensitive switch match. The host comes from a
 * baseApiUrl query value when one is present, otherwise from dev or stage switches, and defaults
 * to Live. The same parsed query collection backs AuthCode and the upload-parameter lookups.
 */
using LiteRecorderCommon.SignIn;
using Unity;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

namespace SnagitLite.Startup
{
    public class StartupParams : IStartupParams, IUploadParamsSource
    {
        private const string BACKGROUND = "/background";
        private const string SCRIPT = "/script";
        private const string PROTOCOL_PREFIX = "tsc-recorder";
        private const string AUTH_PREFIX = "tsc-recorder://auth/";
        private const string SIGNOUT_PREFIX = "tsc-recorder://signout/";
        private const string STATE_ARG = "state";
        private const string BASE_API_URL_ARG = "baseApiUrl";
        private const string SCREENCAST = "screencast";
        private const string SCREENCAST_DEV_DOMAIN = ".screencast.dev.example";
        private const string CLOUD_DEV_DOMAIN = ".cloud.dev.example";
        private const string STAGE_DOMAIN = ".stage.example";
        private const string DEV_ARG = "--tscdev";
        private const string STAGE_ARG = "--tscstage";
        private readonly ICommandLineParamsSource _commandLineParams;
        private NameValueCollection _protocolHandlerArgs;

        public bool IsScript { get; private set; }
        public bool StartupInBackground { get; private set; }
        public Host Host { get; private set; }
        public LaunchSource LaunchSource { get; private set; }
        public bool LaunchedFromBrowser => LaunchSource != LaunchSource.Desktop;

        public StartupParams(ICommandLineParamsSource commandLineParams)
        {
            _commandLineParams = commandLineParams;
            ParseArgs(_commandLineParams.Parameters);
        }

        private void ParseArgs(string[] args)
        {
            StartupInBackground = args.Any(a => a.Equals(BACKGROUND, StringComparison.OrdinalIgnoreCase));
            IsScript = args.Any(a => a.Equals(SCRIPT, StringComparison.OrdinalIgnoreCase));
            // Only the first argument starting with the scheme name is used; the prefix has no
            // "://", so any argument beginning with those letters matches.
            string protocolHandlerArg = args.FirstOrDefault(a => a.StartsWith(PROTOCOL_PREFIX, StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
            _protocolHandlerArgs = HttpUtility.ParseQueryString(protocolHandlerArg?.Split('?').LastOrDefault() ?? string.Empty);
            string apiUrl = _protocolHandlerArgs[BASE_API_URL_ARG];
            Host = string.IsNullOrWhiteSpace(apiUrl) ? GetHostByCommandLineArgs(args) : GetHostByApiUrl(apiUrl);

            // The order sets precedence: a screencast state wins over an auth or signout path, and
            // any other protocol argument falls to the last case.
            if (string.IsNullOrWhiteSpace(protocolHandlerArg))
            {
                LaunchSource = LaunchSource.Desktop;
            }
            else if (SCREENCAST.Equals(_protocolHandlerArgs[STATE_ARG], StringComparison.OrdinalIgnoreCase))
            {
                LaunchSource = LaunchSource.Screencast;
            }
            else if (protocolHandlerArg.StartsWith(AUTH_PREFIX, StringComparison.OrdinalIgnoreCase) || protocolHandlerArg.StartsWith(SIGNOUT_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                LaunchSource = LaunchSource.Auth0;
            }
            else
            {
                LaunchSource = LaunchSource.Knowmia;
            }

        }

        public string AuthCode => _protocolHandlerArgs?["code"];

        public string GetUploadParamByKey(string key)
        {
            return _protocolHandlerArgs?[key];
        }

        /// <summary>
        /// The checks are case-sensitive substring matches, with dev domains tested before stage;
        /// any unmatched URL maps to Live.
        /// </summary>
        private Host GetHostByApiUrl(string apiUrl)
        {
            if (string.IsNullOrWhiteSpace(apiUrl))
            {
                return Host.Live;
            }

            if (apiUrl.Contains(SCREENCAST_DEV_DOMAIN) || apiUrl.Contains(CLOUD_DEV_DOMAIN))
            {
                return Host.Dev;
            }

            if (apiUrl.Contains(STAGE_DOMAIN))
            {
                return Host.Stage;
            }

            return Host.Live;
        }

        /// <summary>
        /// If both switches are present, dev wins because it is checked first.
        /// </summary>
        private Host GetHostByCommandLineArgs(string[] args)
        {
            if (args.Contains(DEV_ARG, StringComparer.OrdinalIgnoreCase))
            {
                return Host.Dev;
            }

            if (args.Contains(STAGE_ARG, StringComparer.OrdinalIgnoreCase))
            {
                return Host.Stage;
            }

            return Host.Live;
        }
    }
}
