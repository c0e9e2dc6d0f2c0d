namespace LiteRecorderCommon.Recovery
{
    /// <summary>
    /// Decides whether a left-over file is eligible for recovery, for example by its age.
    /// </summary>
    public interface IRecoveryFileChecker
    {
        /// <summary>
        /// canRecoverFile is used for determining whether or not we can recover a file. This takes certain measures
        /// such as file age (files that are older than a digit) will not be recovered.
        /// </summary>
        /// <param name="filePath">File path to the recovery file.</param>
        /// <returns>If the file can be recovered or not.</returns>
        bool CanRecoverFile(string filePath);
    }
}
