/*
 * Entry point for the startup sequence, with a single Run call.
 */
namespace SnagitLite.Startup
{
    public interface IAppStartup
    {
        void Run();
    }
}
