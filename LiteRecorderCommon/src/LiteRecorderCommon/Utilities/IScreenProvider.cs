using LiteRecorderCommon.VideoRecorder;
using System.Collections.Generic;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Wraps the Microsoft monitor control, because monitor control can't be used with tests
    /// </summary>
    public interface IScreenProvider
    {
        /// <summary>
        /// Retrieves data about all screens
        /// </summary>
        /// <returns>
        /// A list of <see cref="ScreenInfo"/> that represents all the screens on the system
        /// </returns>
        List<ScreenInfo> AllScreens { get; }
    }
}
