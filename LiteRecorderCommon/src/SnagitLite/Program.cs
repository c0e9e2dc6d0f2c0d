using System;
using LiteRecorderCommon.ImageCapturing;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.Utilities.Redirects;
using SnagitLite.Installer;
using SnagitLite.Startup;
using SnagitLite.Utilities;
using Unity;
using Unity.Lifetime;

namespace SnagitLite
{
    /// <summary>
    /// Picks one start mode per process: the installer's hooks, an unsupported system, missing
    /// media components, or the normal start. Each mode fills its own container, so one process
    /// makes one App.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (SquirrelApp.IsInstallerEvent(args))
            {
                using (var container = new UnityContainer())
                {
                    DependencyInjection.RegisterInstallerDependencies(container);
                    RegisterConfig(container);
                    container.Resolve<IAppInstaller>().HandleInstallerEvents();
                }
                return;
            }

            using (var container = new UnityContainer())
            {
                DependencyInjection.RegisterOperatingSystemCheckDependencies(container);
                if (!container.Resolve<IOSChecker>().IsSupportedOS())
                {
                    RegisterConfig(container);
                    container.Resolve<IAppStartup>().Run();
                    return;
                }
            }

            if (!new StartupMFCheck().IsAvailable())
            {
                using (var container = new UnityContainer())
                {
                    DependencyInjection.RegisterNoMediaDependencies(container);
                    RegisterConfig(container);
                    container.Resolve<IAppStartup>().Run();
                }
                return;
            }

            using (var container = new UnityContainer())
            using (var registrar = new CommonDependencyRegistrar())
            {
                registrar.RegisterCommonDependencies(container);
                RegisterConfig(container);
                container.RegisterType<IUIFactory, UIFactory>(new ContainerControlledLifetimeManager());
                container.RegisterType<IRedirectUrls, RedirectUrls>();
                container.RegisterType<IDesktopCapturer, DesktopCapturer>();
                // A second launch hands its arguments to the running instance and ends before the
                // app is built (building it would, for one, start a new telemetry log).
                var singleInstance = container.Resolve<ISingleInstance>();
                if (!singleInstance.IsFirstInstance() && singleInstance.ForwardParamsToRunningInstance())
                {
                    return;
                }
                container.Resolve<IAppStartup>().Run();
            }
        }

        /// <summary>
        /// Every mode shows messages of this build's configuration.
        /// </summary>
        private static void RegisterConfig(UnityContainer container)
        {
            container.RegisterType<IBuildDependencies, BuildDependencies>();
            container.RegisterType<IAppConfig, AppConfig>(new ContainerControlledLifetimeManager());
        }
    }
}
