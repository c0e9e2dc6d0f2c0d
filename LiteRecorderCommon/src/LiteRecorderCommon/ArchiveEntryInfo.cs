/*
 * Pairs an archived capture file's details with its preview image, which may be null.
 */
using LiteRecorderCommon.Utilities;
using System.Windows.Media.Imaging;

namespace LiteRecorderCommon
{
    public class ArchiveEntryInfo
    {
        public IFileInfo FileInfo { get; set; }
        public BitmapSource Thumbnail { get; set; }
    }
}
