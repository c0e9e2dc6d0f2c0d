/*
 * Supplies the command-line parameters as a string array.
 */
namespace SnagitLite.Startup
{
    public interface ICommandLineParamsSource
    {
        string[] Parameters { get; }
    }
}
