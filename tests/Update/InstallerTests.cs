/*
 * Runs the installer's dependency set against the current user's registry. Hooking up the
 * tsc-recorder URL protocol writes its class key and open command, and handling a Squirrel
 * uninstall event removes that key again.
 */
using LiteRecorderCommon;
using Microsoft.Win32;
using SnagitLite;
using SnagitLite.Installer;
using SnagitLite.Settings;
using SnagitLite.Utilities;
using Unity;
using Xunit;

namespace LiteRecorder.Tests.Update
{
    public class InstallerTests
    {
        [Fact]
        public void TheProtocolStartsTheExeWithTheLinkUntilItIsRemoved()
        {
            // The first run after install starts the app normally; uninstall fills the installer's container.
            var uninstall = new[] { "--squirrel-uninstall", "1.2.0" };
            Assert.False(SquirrelApp.IsInstallerEvent(new[] { "--squirrel-firstrun" }));
            Assert.True(SquirrelApp.IsInstallerEvent(uninstall));
            using (var container = new UnityContainer())
            {
                DependencyInjection.RegisterInstallerDependencies(container);
                // The app is built from the uninstall arguments, so the later
                // HandleInstallerEvents call treats this run as an uninstall.
                container.RegisterInstance<ISquirrelApp>(new SquirrelApp(uninstall));
                // The message box and JsonSettings (through its own message box) name WPF types: not under Mono.
                container.RegisterInstance<IAppConfig>(null);
                container.RegisterInstance<IMessageBox>(null);
                container.RegisterInstance<ISettings>(new MemorySettings());
                var protocol = container.Resolve<IUriProtocolSetup>();
                string exe = container.Resolve<ISquirrelApp>().ExePath;

                protocol.HookUp();
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\tsc-recorder"))
                using (RegistryKey command = key.OpenSubKey(@"shell\open\command"))
                {
                    Assert.Equal("URL:tsc-recorder", key.GetValue(""));
                    // An empty URL Protocol value is what marks the class as a URL scheme.
                    Assert.Equal("", key.GetValue("URL Protocol"));
                    // Windows puts the clicked link in place of %1, so the exe receives the whole
                    // link as one quoted argument.
                    Assert.Equal($"\"{exe}\" \"%1\"", command.GetValue(""));
                }
                Assert.True(protocol.IsHookedUp());

                // Uninstall undoes HookUp: the whole tsc-recorder class key is gone, not only its
                // command.
                container.Resolve<IAppInstaller>().HandleInstallerEvents();
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\tsc-recorder"));
            }
        }
    }
}
