using System;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// An interface for wrapping the Environment class. Usage of Environment caused a crash during testing due to Monitor.
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// Wrapped so tests can supply any OS version.
        /// </summary>
        OperatingSystem OSVersion { get; }
    }
}
