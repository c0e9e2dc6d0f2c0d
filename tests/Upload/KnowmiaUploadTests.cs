/*
 * Drives a KnowmiaUploader through UploadRig, starting from a tsc-recorder record link. The link's
 * location parameters switch the saved upload mode and location. Uploads to that location fail
 * until the rig's entitlement source grants it. After that, the file is copied under a folder
 * named by the location id.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Knowmia.Uploader;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Knowmia;
using SnagitLite.Settings;
using SnagitLite.Startup;
using Unity;
using Xunit;

namespace LiteRecorder.Tests.Upload
{
    public class KnowmiaUploadTests
    {
        [Fact]
        public async Task A_browser_launch_picks_the_location_which_takes_uploads_only_once_the_account_is_entitled()
        {
            using (var rig = new UploadRig("tsc-recorder://record?locationId=team-7&locationName=Team"))
            {
                var path = rig.Recording(200_000);

                // The launch parameters reach the Knowmia uploader and choose the destination.
                var result = await rig.Container.Resolve<KnowmiaUploader>()
                    .UpdateSettingsFromParameters(rig.Container.Resolve<IStartupParams>());
                Assert.Equal(SetUploadParamsError.None, result);
                Assert.Equal(UploadMode.Knowmia, rig.Settings.Get<UploadMode>(Setting.UploadMode));
                var team = new Location { Id = "team-7", DisplayName = "Team" };
                // The saved location must equal one built from the link's locationId and
                // locationName.
                Assert.Equal(team, rig.Settings.Get<Location>(Setting.UploadLocation));

                // This test's entitlement source grants no location yet: the upload is refused.
                await rig.UploadAsync<KnowmiaUploader>(path);
                Assert.False(Assert.Single(rig.Completions).Success);
                Assert.Empty(rig.UploadedFiles);

                // This test's own entitlement source grants the location.
                rig.Entitlements.Granted.Add(team);
                // The rig subscribes to each uploader once and keeps its Completions across runs,
                // so the list is cleared to count only the next upload.
                rig.Completions.Clear();
                await rig.UploadAsync<KnowmiaUploader>(path);

                var done = Assert.Single(rig.Completions);
                Assert.True(done.Success);
                var copy = Assert.Single(rig.UploadedFiles);
                // The copy's parent folder is named by the location id, team-7.
                Assert.Equal("team-7", Path.GetFileName(Path.GetDirectoryName(copy)));
                Assert.Equal(new Uri(copy).AbsoluteUri, done.LinkToContent);
                Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(copy));
                // The uploader's progress tops out at 90, as it does for ScreencastUploader.
                Assert.Equal(90, rig.Progress[rig.Progress.Count - 1]);
            }
        }
    }
}
