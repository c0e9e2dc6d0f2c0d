/*
 * Represents a finished video file: it supplies a save dialog filter, a default file name and an
 * uploadable wrapper for the path.
 */
using SnagitLite.Utilities;
using System;
using LiteRecorderCommon.Upload;

namespace LiteRecorderCommon.VideoRecorder
{
    public class VideoCapture : IVideoCapture
    {
        private readonly SnagitLite.Utilities.IFile _file;
        private const string _defaultFileNameFormat = "yyyy-MM-dd_HH-mm-ss";

        public string SaveDialogFilter => "mp4 | *.mp4";
        public string FilePath { get; private set; }

        public string DefaultFileName
        {
            get
            {
                // Uses local time, year first, with dashes and an underscore, so the names sort by
                // time and contain no colons.
                return string.Format("{0}.mp4", DateTime.Now.ToString(_defaultFileNameFormat));
            }
        }

        public VideoCapture(string filePath, IFile file)
        {
            FilePath = filePath;
            _file = file;
        }

        public IUploadable GetUploadable()
        {
            // Each call builds a new UploadableVideo for the same path.
            return new UploadableVideo(FilePath, _file);
        }

    }
}
