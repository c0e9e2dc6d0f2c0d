/*
 * Wraps a thread sleep for a given number of milliseconds.
 */
using System.Windows.Threading;

namespace SnagitLite.Utilities
{
    public interface IThread
    {
        void Sleep(int millisecondsTimeout);
    }
}
