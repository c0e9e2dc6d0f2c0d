/*
 * Forwards Sleep to Thread.Sleep, blocking the calling thread for the given milliseconds.
 */
using System.Threading;

namespace SnagitLite.Utilities
{
    internal class ThreadWrapper : IThread
    {
        public void Sleep(int millisecondsTimeout)
        {
            Thread.Sleep(millisecondsTimeout);
        }
    }
}
