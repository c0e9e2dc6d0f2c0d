using System;
using Microsoft.Win32;
using SnagitLite.Installer;
using SnagitLite.Utilities;
using Unity;
using Xunit;

namespace LiteRecorder.Tests.Update
{
    public class InstallerTests
    {
        [Fact]
        public void InstallerHooksReachTheirHandlersAndFirstRunStartsNormally()
        {
            Version installed = null, updated = null;
            bool firstRun = false;
            new SquirrelApp(new[] { "--squirrel-install", "1.2.0" }).HandleEvents(v => installed = v, v => updated = v);
            Assert.Equal(new Version(1, 2, 0), installed);
            Assert.Null(updated);

            new SquirrelApp(new[] { "--squirrel-firstrun" }).HandleEvents(v => installed = null, onFirstRun: () => firstRun = true);
            Assert.True(firstRun);
            Assert.NotNull(installed);
            Assert.False(SquirrelApp.IsInstallerEvent(new[] { "--squirrel-firstrun" }));
            Assert.True(SquirrelApp.IsInstallerEvent(new[] { "--squirrel-uninstall", "1.2.0" }));
        }

        [Fact]
        public void TheProtocolStartsTheExeWithTheLinkUntilItIsRemoved()
        {
            using (var container = new UnityContainer())
            {
                DependencyInjection.RegisterInstallerDependencies(container);
                var protocol = container.Resolve<IUriProtocolSetup>();
                string exe = container.Resolve<ISquirrelApp>().ExePath;

                protocol.HookUp();
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\tsc-recorder"))
                using (RegistryKey command = key.OpenSubKey(@"shell\open\command"))
                {
                    Assert.Equal("URL:tsc-recorder", key.GetValue(""));
                    Assert.Equal("", key.GetValue("URL Protocol"));
                    Assert.Equal($"\"{exe}\" \"%1\"", command.GetValue(""));
                }
                Assert.True(protocol.IsHookedUp());

                protocol.Unhook();
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\tsc-recorder"));
            }
        }
    }
}
