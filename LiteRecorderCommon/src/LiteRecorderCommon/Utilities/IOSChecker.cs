namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Provides a means to find what operating system the user has
    /// </summary>
    public interface IOSChecker
    {
        /// <summary>
        /// Use IEnvironment to get the operating system version
        /// </summary>
        /// <returns>true if the user is running Windows 10 or later, false otherwise</returns>
        bool IsSupportedOS();
    }
}
