using System.IO;
using SnagitLite.Utilities;
using TechSmith.ExtensibilityFramework.Plugins;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// A recorded video file as an upload; the server gets the file's name.
    /// </summary>
    public class UploadableVideo : IUploadable
    {
        private readonly string _path;
        private readonly IFile _file;

        public UploadableVideo(string path, IFile file)
        {
            _path = path;
            _file = file;
        }

        /// <summary>
        /// For a path ending in clip.mp4, ServerFileName is "clip.mp4" and DisplayName is "clip".
        /// </summary>
        public string ServerFileName => Path.GetFileName(_path);

        public string DisplayName => Path.GetFileNameWithoutExtension(_path);

        public Stream CreateStream() => _file.CreateReadStream(_path);

        /// <summary>
        /// OpenStream is the method itself, so every call opens a new stream, which its caller must
        /// dispose.
        /// </summary>
        public FileMetadata GetMetadata() => new FileMetadata { FileName = ServerFileName, Title = DisplayName, OpenStream = CreateStream };
    }
}
