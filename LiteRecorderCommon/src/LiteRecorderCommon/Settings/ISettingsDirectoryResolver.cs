namespace LiteRecorderCommon.Settings
{
    /// <summary>
    /// Returns the local settings directory so callers do not build the path themselves.
    /// </summary>
    public interface ISettingsDirectoryResolver
    {
        /// <summary>
        /// Construct the path of the local settings directory and return it.
        /// </summary>
        /// <returns>Path of local settings directory.</returns>
        string Resolve();
    }
}
