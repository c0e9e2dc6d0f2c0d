using System.IO;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// This is the interface that we use to do an upload to Screencast or Knowmia.
    /// It has all the capture-related information needed for the upload, but keeps its
    /// members simple so other implementations can be made for testing.
    /// </summary>
    public interface IUploadable
    {
        /// <summary>
        /// Get the filename to be used when uploading.
        /// </summary>
        string ServerFileName { get; }

        /// <summary>
        /// Get the display name of the item being shared (such as during UploadProgress and UploadSucceeded).
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Create the stream to be uploaded. The caller must remember to Dispose the result.
        /// </summary>
        Stream CreateStream();

        /// <summary>
        /// Creates and populates the metadata object that will be used for the upload.
        /// </summary>
        FileMetadata GetMetadata();
    }
}
