using System.Windows.Media.Imaging;
using LiteRecorderCommon.VideoRecorder;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Builds capture objects from a file path or a bitmap, so callers and tests do not construct
    /// the concrete types directly.
    /// </summary>
    public interface ICaptureFactory
    {
        /// <summary>
        /// Create a VideoCapture object with the given path, ready for editing.
        /// </summary>
        /// <param name="path">Path to the video file</param>
        /// <returns>VideoCapture from path</returns>
        VideoCapture CreateVideoCapture(string path);

        /// <summary>
        /// Create an ImageCapture object with an image of the given path, ready for editing.
        /// </summary>
        /// <param name="src">Bitmap to create the ImageCapture object from</param>
        /// <param name="path">Path to save the ImageCapture object</param>
        /// <returns>ImageCapture from path</returns>
        ImageCapture CreateImageCapture(BitmapSource src, string path);
    }
}
