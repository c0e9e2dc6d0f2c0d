using LiteRecorderCommon;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Knowmia;
using LiteRecorderCommon.Upload.Screencast;
using SnagitLite;
using SnagitLite.Settings;
using SnagitLite.Startup;
using SnagitLite.Utilities;
using TechSmith.ExtensibilityFramework;
using Unity;
using Xunit;

namespace LiteRecorder.Tests.Start
{
    /// <summary>
    /// The normal start's services that hold no window, registered as the app registers them.
    /// DependencyInjection.Initialize, which also names the WPF types, cannot run under Mono; the
    /// services it registers that these need are given here (the WPF ones as null).
    /// </summary>
    public class StartContainerTests
    {
        private static UnityContainer Build(FakeSettings settings)
        {
            var container = new UnityContainer();
            container.RegisterInstance<ISettings>(settings);
            container.RegisterInstance<IMessageBox>(null);
            container.RegisterInstance<ISnagitLiteApp>(null);
            container.RegisterInstance<IAppContextProvider>(null);
            container.RegisterInstance<IKnowmiaOutputProvider>(null);
            container.RegisterType<LiteRecorderCommon.Settings.ISettingsDirectoryResolver, LiteRecorderCommon.Settings.SettingsDirectoryResolver>();
            container.RegisterInstance<LiteRecorderCommon.DestinationPicker.IEntitlementsProvider>(null);
            DependencyInjection.RegisterStartServices(container);
            return container;
        }

        [Fact]
        public void UploaderIsTheSharedOneOfTheModeSavedWhenResolved()
        {
            var settings = new FakeSettings();
            var container = Build(settings);

            settings.Set(Setting.UploadMode, UploadMode.Unpicked);
            var screencast = container.Resolve<IUploader>();
            Assert.IsType<ScreencastUploader>(screencast);

            settings.Set(Setting.UploadMode, UploadMode.Knowmia);
            var knowmia = container.Resolve<IUploader>();
            Assert.IsType<KnowmiaUploader>(knowmia);
            Assert.Same(knowmia, container.Resolve<KnowmiaUploader>());

            settings.Set(Setting.UploadMode, UploadMode.Screencast);
            Assert.Same(screencast, container.Resolve<IUploader>());
        }

        [Fact]
        public void LaunchParametersAreParsedOnceFromTheCommandLineSource()
        {
            var container = Build(new FakeSettings());
            container.RegisterInstance<ICommandLineParamsSource>(new CommandLineParamsSource(new[] { "/background" }));

            var startupParams = container.Resolve<IStartupParams>();
            Assert.True(startupParams.StartupInBackground);
            Assert.Same(startupParams, container.Resolve<IStartupParams>());
            Assert.Same(container.Resolve<ICapturePluginContext>(), container.Resolve<ICapturePluginContext>());
        }
    }
}
