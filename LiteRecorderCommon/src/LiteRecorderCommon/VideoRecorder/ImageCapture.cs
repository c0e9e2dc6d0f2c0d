/*
 * Holds a captured bitmap with its file path, supplies the save dialog's filter and default file
 * name, and builds the uploadable object from the current image and path.
 */
namespace LiteRecorderCommon.VideoRecorder
{
    using System;
    using System.Windows.Media.Imaging;
    using LiteRecorderCommon.Upload;

    public class ImageCapture : IImageCapture
    {
        /// <summary>
        /// A sortable timestamp that uses dashes and an underscore in place of colons and spaces,
        /// keeping the name valid as a Windows file name.
        /// </summary>
        const string _defaultFileNameFormat = "yyyy-MM-dd_HH-mm-ss";

        public BitmapSource Image { get; set; }

        public string SaveDialogFilter { get { return "png | *.png"; } }
        /// <summary>
        /// Reads the local clock on every access, so two reads can give different names.
        /// </summary>
        public string DefaultFileName { get { return string.Format("{0}.png", DateTime.Now.ToString(_defaultFileNameFormat)); } }
        public string FilePath { get; private set; }

        public ImageCapture(BitmapSource image, string filePath)
        {
            Image = image;
            FilePath = filePath;
        }

        public IUploadable GetUploadable()
        {
            // Builds a new wrapper on each call, so an image assigned after construction is the
            // one that gets uploaded.
            return new UploadableImageCapture(Image, FilePath);
        }
    }
}
