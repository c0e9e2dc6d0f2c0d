/*
 * Starts processes by file name or by start info, and exposes a start time and uptime.
 */
using System;
using System.Diagnostics;

namespace SnagitLite.Utilities
{
    public interface IProcess
    {
        Process Start(string fileName);
        Process Start(ProcessStartInfo info);

        DateTime StartTime { get; }
        TimeSpan Uptime { get; }
    }
}
