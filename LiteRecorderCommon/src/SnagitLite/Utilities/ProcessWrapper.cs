/*
 * Wraps process launching and the current process's start time behind IProcess.
 */
using System;
using System.Diagnostics;

namespace SnagitLite.Utilities
{
    internal class ProcessWrapper : IProcess
    {
        public Process Start(string fileName)
        {
            return Process.Start(fileName);
        }

        public Process Start(ProcessStartInfo info)
        {
            return Process.Start(info);
        }

        public DateTime StartTime => Process.GetCurrentProcess().StartTime;

        /// <summary>
        /// Both values are local time, so a system clock change during the run shifts the reported
        /// uptime.
        /// </summary>
        public TimeSpan Uptime => DateTime.Now - StartTime;
    }
}
