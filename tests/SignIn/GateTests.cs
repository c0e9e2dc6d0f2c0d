/*
 * Tests when DestinationChecker lets a recording through. EntitlementsProvider asks its source
 * only for a signed-in user. CheckDestination says whether a check is due. EnsureDestination
 * passes for Screencast, or for a Knowmia location the user is entitled to, while signed in.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Knowmia.Uploader;
using LiteRecorderCommon.DestinationPicker;
using LiteRecorderCommon.DestinationPickerWindow;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using SnagitLite.Settings;
using Xunit;

namespace LiteRecorder.Tests.SignIn
{
    // The destination picker and the expiration popup are WPF windows: these cases never reach them
    // (DestinationChecker gets no UI factory and would fail if it opened one).
    public class GateTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so these fakes start fresh every time.
        /// </summary>
        readonly FakeSignIn _signIn = new FakeSignIn();
        readonly FakeSettings _settings = new FakeSettings();
        readonly FakeClock _clock = new FakeClock();
        readonly FakeEntitlements _source = new FakeEntitlements();

        DestinationChecker Checker(IEntitlementsProvider entitlements) =>
            new DestinationChecker(_signIn, _settings, entitlements, null, null, _clock);

        [Fact]
        public void EntitlementServerRefusesUntilATestSourceUnlocks()
        {
            // With no source given, the provider grants nothing.
            Assert.Empty(new EntitlementsProvider(_signIn).LastLocations());

            var lecture = new Location { Id = "1", DisplayName = "Lectures" };
            _source.Granted.Add(lecture);
            Assert.Equal<Location>(new[] { lecture }, new EntitlementsProvider(_signIn, _source).LastLocations());
            // The token passed on is FakeSignIn's GetAccessToken value.
            Assert.Equal<string>(new[] { "access-token" }, _source.Tokens);

            _signIn.SignOut();
            Assert.Empty(new EntitlementsProvider(_signIn, _source).LastLocations());
            Assert.Single(_source.Tokens); // nobody is asked for a signed-out user
        }

        [Fact]
        public async Task SignedOutUserIsStoppedEvenWithScreencastChosen()
        {
            _settings.Set(Setting.UploadMode, UploadMode.Screencast);
            _signIn.SignOut();
            var checker = Checker(new EntitlementsProvider(_signIn));

            Assert.True(checker.CheckDestination);
            // A signed-out user fails the gate, even though Screencast needs no entitlement.
            Assert.False(await checker.EnsureDestination());
        }

        [Fact]
        public async Task ScreencastPassesWithoutEntitlementAndIsRecheckedAfterTheInterval()
        {
            _settings.Set(Setting.UploadMode, UploadMode.Screencast);
            // A 60-minute interval, which the clock steps below test at its edge.
            _settings.Set(Setting.DestinationCheckInterval, 60);
            var checker = Checker(new EntitlementsProvider(_signIn));

            Assert.True(checker.CheckDestination); // never confirmed since the start
            Assert.True(await checker.EnsureDestination());
            Assert.False(checker.CheckDestination);

            // After 59 minutes no check is due. At exactly 60 one is, so a check falls due once
            // the elapsed time reaches the interval.
            _clock.Now = _clock.Now.AddMinutes(59);
            Assert.False(checker.CheckDestination);
            _clock.Now = _clock.Now.AddMinutes(1);
            Assert.True(checker.CheckDestination);

            Assert.True(await checker.EnsureDestination());
            _signIn.SignOut();
            // Signing out makes a check due at once, before the interval has run.
            Assert.True(checker.CheckDestination);
        }

        [Fact]
        public async Task EntitledKnowmiaLocationPassesTheGate()
        {
            _source.Granted.AddRange(new[] { new Location { Id = "1", DisplayName = "Lectures" }, new Location { Id = "2", DisplayName = "Labs" } });
            _settings.Set(Setting.UploadMode, UploadMode.Knowmia);
            // FakeSettings hands back a new Location object. Passing therefore shows the match
            // does not rest on the stored object being the same instance.
            _settings.Set(Setting.UploadLocation, new Location { Id = "2", DisplayName = "Labs" });
            var checker = Checker(new EntitlementsProvider(_signIn, _source));

            Assert.True(await checker.EnsureDestination());
            // A passed check is marked as confirmed, so none is due right after.
            Assert.False(checker.CheckDestination);
        }
    }
}
