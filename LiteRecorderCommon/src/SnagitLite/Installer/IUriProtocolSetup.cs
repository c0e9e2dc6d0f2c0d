namespace SnagitLite.Installer
{
    public interface IUriProtocolSetup
    {
        void HookUp();
        void Unhook();

        /// <summary>
        /// Checks if the application protocol is registered.
        /// </summary>
        /// <returns>True, if registered</returns>
        bool IsHookedUp();
    } 
}
