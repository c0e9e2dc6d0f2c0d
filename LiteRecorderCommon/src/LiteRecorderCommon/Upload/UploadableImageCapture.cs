using System.IO;
using System.Windows.Media.Imaging;
using LiteRecorderCommon.Utilities;
using SnagitLite.Utilities;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// An image as an upload: the bitmap in memory is sent as PNG under the name of its archive
    /// file.
    /// </summary>
    public class UploadableImageCapture : IUploadable
    {
        private readonly BitmapSource _image;
        private readonly string _path;

        public UploadableImageCapture(BitmapSource image, string path)
        {
            _image = image;
            _path = path;
        }

        public string ServerFileName => Path.GetFileName(_path);

        public string DisplayName => Path.GetFileNameWithoutExtension(_path);

        public Stream CreateStream()
        {
            // PngEncoder leaves the stream at the end of the data.
            Stream stream = new PngEncoder(new FileWrapper()).CreateStream(_image);
            stream.Position = 0;
            return stream;
        }

        public FileMetadata GetMetadata() => new FileMetadata { FileName = ServerFileName, Title = DisplayName, OpenStream = CreateStream };
    }
}
