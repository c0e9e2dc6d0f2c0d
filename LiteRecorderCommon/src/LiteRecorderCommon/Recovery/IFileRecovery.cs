using System.Threading.Tasks;

namespace LiteRecorderCommon.Recovery
{
    /// <summary>
    /// Tries to recover left over files and sends computes data about recovered files
    /// up to Google analytics and automatically deletes the files.
    /// </summary>
    public interface IFileRecovery
    {
        /// <summary>
        /// Runs asynchronously; callers await it before a capture starts.
        /// </summary>
        Task TryRecoverFilesAsync();
    }
}
