using LiteRecorderCommon.SignIn;
using SnagitLite.Startup;
using Xunit;

namespace LiteRecorder.Tests.Start
{
    public class StartupParamsTests
    {
        /// <summary>
        /// Each call builds a fresh StartupParams, so no switch carries over from one case to the
        /// next.
        /// </summary>
        private static StartupParams Parse(params string[] args) => new StartupParams(new CommandLineParamsSource(args));

        [Fact]
        public void DesktopLaunchReadsItsSwitches()
        {
            var background = Parse("/BACKGROUND", "--tscstage");
            Assert.True(background.StartupInBackground);
            Assert.False(background.IsScript);
            Assert.Equal(LaunchSource.Desktop, background.LaunchSource);
            Assert.False(background.LaunchedFromBrowser);
            Assert.Equal(Host.Stage, background.Host);
            Assert.Null(background.AuthCode);

            // With both host switches, Dev wins over Stage; with no switch at all, the host is
            // Live.
            var script = Parse("/script", "--tscstage", "--tscdev");
            Assert.True(script.IsScript);
            Assert.False(script.StartupInBackground);
            Assert.Equal(Host.Dev, script.Host);
            Assert.Equal(Host.Live, Parse().Host);
        }

        [Fact]
        public void ProtocolLinksGiveSourceCodeHostAndUploadParameters()
        {
            var auth = Parse("tsc-recorder://auth/?code=abc123&state=x");
            Assert.Equal(LaunchSource.Auth0, auth.LaunchSource);
            Assert.True(auth.LaunchedFromBrowser);
            Assert.Equal("abc123", auth.AuthCode);

            // The link's path and query pick the source: auth and signout both give Auth0, and a
            // state of Screencast gives Screencast.
            Assert.Equal(LaunchSource.Auth0, Parse("tsc-recorder://signout/").LaunchSource);
            Assert.Equal(LaunchSource.Screencast, Parse("tsc-recorder://record?state=Screencast").LaunchSource);

            // The link's API host wins over the switches.
            var knowmia = Parse("--tscdev", "tsc-recorder://record?locationId=42&locationName=Class%20A&baseApiUrl=https://api.stage.example");
            Assert.Equal(LaunchSource.Knowmia, knowmia.LaunchSource);
            Assert.Equal(Host.Stage, knowmia.Host);
            Assert.Equal("42", knowmia.GetUploadParamByKey("locationId"));
            // Query values come back URL-decoded, so %20 becomes a space.
            Assert.Equal("Class A", knowmia.GetUploadParamByKey("locationName"));
            Assert.Equal(Host.Dev, Parse("tsc-recorder://record?baseApiUrl=https://x.cloud.dev.example").Host);
            // An empty baseApiUrl sets no host, so the --tscdev switch decides.
            Assert.Equal(Host.Dev, Parse("--tscdev", "tsc-recorder://record?baseApiUrl=").Host);
        }
    }
}
