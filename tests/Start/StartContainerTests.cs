/*
 * Checks that the container StartContainer.Build makes from a settings object resolves IUploader
 * by the UploadMode saved at the moment of each Resolve, and that each mode's uploader is one
 * shared instance.
 */
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Knowmia;
using LiteRecorderCommon.Upload.Screencast;
using SnagitLite.Settings;
using SnagitLite.Startup;
using Unity;
using Xunit;

namespace LiteRecorder.Tests.Start
{
    public class StartContainerTests
    {
        [Fact]
        public void UploaderIsTheSharedOneOfTheModeSavedWhenResolved()
        {
            var settings = new MemorySettings();
            var container = StartContainer.Build(settings);

            settings.Set(Setting.UploadMode, UploadMode.Unpicked);
            var screencast = container.Resolve<IUploader>();
            Assert.IsType<ScreencastUploader>(screencast);

            settings.Set(Setting.UploadMode, UploadMode.Knowmia);
            var knowmia = container.Resolve<IUploader>();
            Assert.IsType<KnowmiaUploader>(knowmia);
            Assert.Same(knowmia, container.Resolve<KnowmiaUploader>());

            settings.Set(Setting.UploadMode, UploadMode.Screencast);
            // Unpicked resolved a ScreencastUploader earlier, so getting that same object back now
            // shows that Unpicked and Screencast share one instance.
            Assert.Same(screencast, container.Resolve<IUploader>());
        }
    }
}
