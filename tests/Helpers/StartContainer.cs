using LiteRecorderCommon;
using LiteRecorderCommon.Upload.Knowmia;
using SnagitLite;
using SnagitLite.Settings;
using SnagitLite.Utilities;
using TechSmith.ExtensibilityFramework;
using Unity;

namespace LiteRecorder.Tests
{
    /// <summary>
    /// The normal start's services that hold no window, registered as the app registers them.
    /// DependencyInjection.Initialize, which also names the WPF types, cannot run under Mono; the
    /// services it registers that these need are given here (the WPF ones as null). A test
    /// registers its fakes after this: a later registration replaces an earlier one.
    /// </summary>
    static class StartContainer
    {
        public static UnityContainer Build(ISettings settings)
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
    }
}
