/*
 * Keeps finished captures in an UploadQueue folder under the settings directory and lists them
 * back newest first. Videos are moved in from a temporary file and images are encoded to PNG.
 * Files are named by local time to the second, and a numeric suffix is added on collision. The
 * folder is created on demand by every operation, and the results are wrapped through the capture
 * factory.
 */
using SnagitLite.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using VideoPlayerInterfaces;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.VideoRecorder;
using LiteRecorderCommon.Settings;

namespace LiteRecorderCommon
{
    public class CaptureArchive : ICaptureArchive
    {
        private readonly IFile _file;
        private readonly IDirectory _directory;
        private readonly IDateTime _dateTime;
        private readonly ICaptureFactory _captureFactory;
        private readonly IThumbnailGenerator _thumbGenerator;
        private readonly IPngEncoder _pngEncoder;
        private readonly GetFileInfo _getFileInfo;
        private readonly ISettingsDirectoryResolver _settingsDirectoryResolver;

        public CaptureArchive(
            IFile file,
            IDirectory directory,
            IDateTime dateTime,
            ICaptureFactory captureFactory,
            ISettingsDirectoryResolver settingsDirectoryResolver,
            IThumbnailGenerator thumbGenerator,
            IPngEncoder pngEncoder,
            GetFileInfo getFileInfo)
        {
            _file = file;
            _directory = directory;
            _dateTime = dateTime;
            _captureFactory = captureFactory;
            _thumbGenerator = thumbGenerator;
            _pngEncoder = pngEncoder;
            _getFileInfo = getFileInfo;
            _settingsDirectoryResolver = settingsDirectoryResolver;
        }

        /// <summary>
        /// Every public path calls this, so a deleted folder is recreated on the next save or
        /// listing.
        /// </summary>
        private string GetOrCreateArchiveDir()
        {
            var settingsDirectory = _settingsDirectoryResolver.Resolve();
            var path = Path.Combine(settingsDirectory, "UploadQueue");
            if (!_directory.Exists(path))
            {
                _directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// For example, with clip.mp4 and clip_1.mp4 present, the first path is taken and then _1;
        /// the loop stops at clip_2.mp4, the first name that does not exist.
        /// </summary>
        private string GetUniqueFilePath(string directory, string fileName, string extension)
        {
            var path = Path.Combine(directory, $"{fileName}.{extension}");
            var i = 0;
            while (_file.Exists(path))
            {
                i++;
                path = Path.Combine(directory, $"{fileName}_{i}.{extension}");
            }
            return path;
        }

        public IVideoCapture MoveVideoToArchive(string tempFilePath)
        {
            // The timestamp resolves only to the second; two captures in the same second differ
            // only by the suffix from GetUniqueFilePath.
            string fileName = $"{_dateTime.Now:yyyy-MM-dd_HH-mm-ss}";
            string destination = GetUniqueFilePath(GetOrCreateArchiveDir(), fileName, "mp4");

            // After the move nothing is left at the temporary path; the returned capture refers
            // only to the archived file.
            _file.Move(tempFilePath, destination);

            return _captureFactory.CreateVideoCapture(destination);
        }

        /// <summary>
        /// Like videos, two screenshots in the same second get a numeric suffix instead of
        /// overwriting.
        /// </summary>
        public ImageCapture MoveImageToArchive(BitmapSource bitmap)
        {
            var fileName = $"{_dateTime.Now:yyyy-MM-dd_HH-mm-ss}";
            var path = GetUniqueFilePath(GetOrCreateArchiveDir(), fileName, "png");
            _pngEncoder.SaveAs(bitmap, path);

            return _captureFactory.CreateImageCapture(bitmap, path);
        }

        /// <summary>
        /// The image is read from disk here, unlike MoveImageToArchive, which reuses the bitmap
        /// already in memory; false is the flag GetThumbnail passes as true.
        /// </summary>
        public ImageCapture OpenImageAsCapture(string imagePath)
        => _captureFactory.CreateImageCapture(_pngEncoder.LoadImage(imagePath, false), imagePath);

        /// <summary>
        /// Every file in the folder is listed, whatever its extension, and a thumbnail is built for
        /// each before sorting by creation time.
        /// </summary>
        public List<ArchiveEntryInfo> GetArchivedCaptures()
        {
            return _directory.GetFiles(GetOrCreateArchiveDir())
                .Select(path => new ArchiveEntryInfo
                {
                    FileInfo = _getFileInfo(path),
                    Thumbnail = GetThumbnail(path)
                })
                .OrderByDescending(info => info.FileInfo.CreationTime)
                .ToList();
        }

        private BitmapSource GetThumbnail(string path)
        {
            // The extension match ignores case, so .MP4 also goes to the thumbnail generator; a
            // zero handle means no thumbnail and gives null.
            if (Path.GetExtension(path).Equals(".mp4", StringComparison.OrdinalIgnoreCase))
            {
                var hBitmap = _thumbGenerator.LoadThumbnail(path);
                if (hBitmap == IntPtr.Zero)
                {
                    return null;
                }

                try
                {
                    return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    // The copy owns its pixels, so the GDI bitmap is released.
                    NativeMethods.DeleteObject(hBitmap);
                }
            }

            // Any file that is not mp4 is treated as an image; only NotSupportedException becomes
            // a null thumbnail, and other load errors reach the caller.
            try
            {
                return _pngEncoder.LoadImage(path, true);
            }
            catch (NotSupportedException /* In the archive--the file may have been renamed outside of Snagit. */)
            {
                return null;
            }
        }
    }
}
