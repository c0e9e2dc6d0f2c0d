/*
 * Wraps archived paths in capture objects: video captures get file-system access, image captures
 * get the bitmap already in memory, and nothing is read or checked here.
 */
using SnagitLite.Utilities;
using System.Windows.Media.Imaging;
using LiteRecorderCommon.VideoRecorder;

namespace LiteRecorderCommon
{
    public class CaptureFactory : ICaptureFactory
    {
        private readonly IFile _file;

        public CaptureFactory(IFile file)
        {
            _file = file;
        }

        public VideoCapture CreateVideoCapture(string path)
        {
            return new VideoCapture(path, _file);
        }

        public ImageCapture CreateImageCapture(BitmapSource src, string path)
        {
            return new ImageCapture(src, path);
        }
    }
}
