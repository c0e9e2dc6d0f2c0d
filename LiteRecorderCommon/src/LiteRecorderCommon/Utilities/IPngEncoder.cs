using System.IO;
using System.Windows.Media.Imaging;

namespace LiteRecorderCommon.Utilities
{
    /// <summary>
    /// Writes bitmaps as PNG and reads image files back, so callers can be tested without the
    /// disk.
    /// </summary>
    public interface IPngEncoder
    {
        /// <summary>
        /// The caller must Dispose the stream.
        /// </summary>
        Stream CreateStream(BitmapSource src);
        void SaveAs(BitmapSource src, string filePath);

        /// <summary>
        /// A thumbnail is decoded at a small width to save memory.
        /// </summary>
        BitmapSource LoadImage(string imagePath, bool isThumbnail = false);
    }
}
