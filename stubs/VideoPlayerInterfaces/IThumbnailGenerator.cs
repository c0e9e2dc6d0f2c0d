// Stand-in for the outside library VideoPlayerInterfaces: the contract of the video thumbnailer.
using System;

namespace VideoPlayerInterfaces
{
    public interface IThumbnailGenerator
    {
        /// <summary>A GDI bitmap (HBITMAP) of the video's thumbnail that the caller owns, or IntPtr.Zero.</summary>
        IntPtr LoadThumbnail(string path);
    }
}
