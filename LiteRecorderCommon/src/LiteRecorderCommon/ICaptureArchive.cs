using System.Collections.Generic;
using System.IO;
using LiteRecorderCommon.VideoRecorder;
using System.Windows.Media.Imaging;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Maintains an archive of captured video files.
    /// </summary>
    public interface ICaptureArchive
    {
        /// <summary>
        /// Retrieves the list of fully-qualified paths for the files in the archive.
        /// </summary>
        /// <returns>List of paths for the files in the archive.</returns>
        List<ArchiveEntryInfo> GetArchivedCaptures();

        /// <summary>
        /// Move the given video from the temporary recording location to the archive.
        /// The original file pointed at by tempFilePath will cease to exist.
        /// Takes ownership of the VideoCapture data.
        /// </summary>
        /// <param name="tempFilePath">The fully-qualified path to the temporary video file.</param>
        /// <returns>A VideoCapture object for the video in the archive after the move.</returns>
        IVideoCapture MoveVideoToArchive(string tempFilePath);

        /// <summary>
        /// Move the given image from the temporary recording location to the archive.
        /// Takes ownership of the ImageCapture data.
        /// </summary>
        /// <param name="bitmap">An image to archive</param>
        /// <returns>An ImageCapture object for the image in the archive after the move.</returns>
        ImageCapture MoveImageToArchive(BitmapSource bitmap);

        /// <summary>
        /// Open an image file and prepare it for editing
        /// </summary>
        /// <param name="path">Path to the image file</param>
        /// <returns>ImageCapture from path, or null if there was a problem</returns>
        ImageCapture OpenImageAsCapture(string path);
    }
}
