namespace LiteRecorderCommon.Encryption
{
    /// <summary>
    /// Provides a wrapper around a third party encryption library.
    /// This is done in case we want to switch encryption libraries or manually override
    /// when encryption is used and how it is used behind the wrapper.
    /// </summary>
    public interface ITSCEncryption
    {
        /// <summary>
        /// Encrypts a string.
        /// </summary>
        string Encrypt(string input);

        /// <summary>
        /// Decrypts a string.
        /// </summary>
        string Decrypt(string input);
    }
}
