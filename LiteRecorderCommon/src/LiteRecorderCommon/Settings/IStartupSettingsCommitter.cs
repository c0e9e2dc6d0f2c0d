namespace LiteRecorderCommon.Settings
{
    /// <summary>
    /// Applies the startup setting to the registry after it has changed.
    /// </summary>
    public interface IStartupSettingsCommitter
    {
        /// <summary>
        /// Writes the value of Settings.RunOnStartup to the registry.
        /// </summary>
        void CommitRunOnStartupSettings();
    }
}
