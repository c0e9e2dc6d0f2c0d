using System;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Allows for mocking the current date and time.
    /// </summary>
    public interface IDateTime { DateTime Now { get; } }
}
