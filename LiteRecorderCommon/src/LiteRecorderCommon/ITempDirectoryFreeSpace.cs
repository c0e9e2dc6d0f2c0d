namespace LiteRecorderCommon
{
    /// <summary>
    /// Estimates the space left for captures. For example, 10 GB free on the disk minus 12 GB of
    /// temp files gives 0, not a negative value.
    /// </summary>
    public interface ITempDirectoryFreeSpace
    {
        /// <summary>
        /// Get's the free space remaining in this session's temporary directory. This is calculated
        /// starting with the number of free bytes on the disk drive and subtracting the number of
        /// bytes the non-hidden files/folders in the temporary directory are using on disk.
        /// If the result is negative, 0 is returned.
        /// </summary>
        /// <returns>The number of bytes that is *probably* safe to use for capturing.</returns>
        long GetFreeSpace();
    }
}
