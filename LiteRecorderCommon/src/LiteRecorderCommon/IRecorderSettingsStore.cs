using LiteRecorderCommon.VideoRecorder;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Provides the ability to save and load recording settings to/from persistence.
    /// Note: The IRecorderSettingsStore SHOULD NOT be registered with the container as a singleton.
    /// The application can decide how to serialize access to the store if required.
    /// </summary>
    public interface IRecorderSettingsStore
    {
        /// <summary>
        /// Persists the given settings.
        /// </summary>
        void SaveSettings(RecorderSettings recorderSettings);

        /// <summary>
        /// Fills the passed-in object from persistence rather than returning a new one.
        /// </summary>
        void LoadSettings(RecorderSettings recorderSettings);
    }
}
