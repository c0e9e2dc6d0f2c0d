using System.Reflection;
using System.Threading.Tasks;
using LiteRecorderCommon.Utilities;
using SnagitLite;
using SnagitLite.Settings;
using SnagitLite.Utilities;
using Squirrel;
using Xunit;

namespace LiteRecorder.Tests.Update
{
    /// <summary>
    /// AppUpdater's check itself runs only on Windows: no ISnagitLiteApp (its busy flag) can be made
    /// under Mono. The update location it reads is tested here.
    /// </summary>
    public class UpdateCheckTests
    {
        [Fact]
        public async Task TheUpdateLocationIsTheSettingElseThisSystemsRedirectFollowedWithoutItsQuery()
        {
            using (var server = new RedirectServer())
            {
                var settings = new MemorySettings();
                var updater = new AppUpdater<UpdateManager>(settings, new RedirectResolver(), new FakeRedirects(server.Root), null, null,
                    null, new FakeTimer(), null, new OSChecker(new Windows10()), url => new UpdateManager(url, null, null, null));
                MethodInfo updateUrl = updater.GetType().GetMethod("GetUpdateUrl", BindingFlags.NonPublic | BindingFlags.Instance);

                Assert.Equal(server.Root + "releases", await (Task<string>)updateUrl.Invoke(updater, null));

                settings.Set(Setting.UpdateUrl, server.Root + "folder?id=1");
                Assert.Equal(server.Root + "folder", await (Task<string>)updateUrl.Invoke(updater, null));
            }
        }
    }
}
