// Stand-in for the outside library VideoPlayerInterop (the native media player and thumbnailer):
// registers the thumbnailer in the process-wide container. Thumbnails come from the system's shell
// thumbnail providers (so a video gets one only where the system can decode it).
using System;
using System.Runtime.InteropServices;
using TechSmith.DependencyInjection;
using VideoPlayerInterfaces;

namespace VideoPlayerInterop
{
    public static class Bootstrapper
    {
        /// <summary>Registers through Dependency.DependencyContainer, which must be set first.</summary>
        public static void RegisterDependencies()
        {
            Dependency.DependencyContainer.RegisterInstance<IThumbnailGenerator>(new ThumbnailGenerator());
        }
    }

    public class ThumbnailGenerator : IThumbnailGenerator
    {
        const int Size = 256;
        const int SIIGBF_THUMBNAILONLY = 0x8;
        static readonly Guid ImageFactoryId = new Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b");

        public IntPtr LoadThumbnail(string path)
        {
            try
            {
                var id = ImageFactoryId;
                if (SHCreateItemFromParsingName(path, IntPtr.Zero, ref id, out var factory) != 0)
                    return IntPtr.Zero;
                try
                {
                    return factory.GetImage(new SIZE { cx = Size, cy = Size }, SIIGBF_THUMBNAILONLY, out var bitmap) == 0 ? bitmap : IntPtr.Zero;
                }
                finally
                {
                    Marshal.ReleaseComObject(factory);
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is COMException)
            {
                return IntPtr.Zero;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        struct SIZE
        {
            public int cx;
            public int cy;
        }

        [ComImport, Guid("bcc18b79-ba16-442f-80c4-8a59c30c463b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        interface IShellItemImageFactory
        {
            [PreserveSig]
            int GetImage(SIZE size, int flags, out IntPtr bitmap);
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        static extern int SHCreateItemFromParsingName(string path, IntPtr bindContext, ref Guid riid, out IShellItemImageFactory item);
    }
}
