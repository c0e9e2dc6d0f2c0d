using LiteRecorderCommon.Utilities;

namespace SnagitLite.Installer
{
    /// <summary>
    /// Registers the tsc-recorder: protocol for the current user, so browser links such as
    /// tsc-recorder://auth/?code=... start this exe with the link as its argument.
    /// </summary>
    public class UriProtocolSetup : IUriProtocolSetup
    {
        private const string Protocol = "tsc-recorder";
        private const string ClassesKey = @"Software\Classes";

        private readonly IRegistry _registry;
        private readonly ISquirrelApp _squirrelApp;

        public UriProtocolSetup(IRegistry registry, ISquirrelApp squirrelApp)
        {
            _registry = registry;
            _squirrelApp = squirrelApp;
        }

        private string Command => $"\"{_squirrelApp.ExePath}\" \"%1\"";

        public void HookUp()
        {
            using (IRegistryKey key = _registry.CurrentUser.CreateSubKey($@"{ClassesKey}\{Protocol}"))
            {
                key.SetValue(string.Empty, $"URL:{Protocol}");
                key.SetValue("URL Protocol", string.Empty);
                using (IRegistryKey command = key.CreateSubKey(@"shell\open\command"))
                {
                    command.SetValue(string.Empty, Command);
                }
            }
        }

        public void Unhook()
        {
            using (IRegistryKey classes = _registry.CurrentUser.CreateSubKey(ClassesKey))
            {
                // Opened first, so that there is a tree to delete even when it was never set up.
                classes.CreateSubKey(Protocol).Dispose();
                classes.DeleteSubKeyTree(Protocol);
            }
        }

        /// <summary>
        /// True when the protocol starts this exe.
        /// </summary>
        public bool IsHookedUp()
        {
            using (IRegistryKey command = _registry.CurrentUser.CreateSubKey($@"{ClassesKey}\{Protocol}\shell\open\command"))
            {
                return command.GetValue(string.Empty) as string == Command;
            }
        }
    }
}
