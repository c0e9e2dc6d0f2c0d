/*
 * Hosts a native Win32 child window inside WPF and exposes its handle as PreviewHwnd. The child is
 * created once, either when WPF calls BuildWindowCore or earlier through SetParentHandle.
 * PreviewHwndInitialized is raised right after creation, and WPF destroys the window through
 * DestroyWindowCore.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace VideoPlayerControls
{
    public class StreamPreviewHwndHost : HwndHost
    {
        private IntPtr _hWndParent;

        public IntPtr PreviewHwnd { get; private set; }

        public event EventHandler PreviewHwndInitialized;

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            CreateMyself(hwndParent.Handle);
            return new HandleRef(this, PreviewHwnd);
        }

        public void SetParentHandle(IntPtr handle)
        {
            CreateMyself(handle);
        }

        /// <summary>
        /// Creates the child only while PreviewHwnd is zero. Whichever of BuildWindowCore or
        /// SetParentHandle runs first chooses the parent, and later calls keep the existing handle.
        /// </summary>
        private void CreateMyself(IntPtr parentHwnd)
        {
            if (PreviewHwnd == IntPtr.Zero)
            {
                _hWndParent = parentHwnd;
                const int WS_CHILD_VISIBLE_CLIPCHILDREN = NativeMethods.WS_CHILD | NativeMethods.WS_VISIBLE | NativeMethods.WS_CLIPCHILDREN;
                // A visible child window of the built-in Static class that clips its own children,
                // created at 0,0 with zero size.
                PreviewHwnd = NativeMethods.CreateWindowEx(
                    NativeMethods.WS_EX_TOOLWINDOW,
                    "Static",
                    "",
                    WS_CHILD_VISIBLE_CLIPCHILDREN,
                    0,
                    0,
                    0,
                    0,
                    parentHwnd,
                    (IntPtr)NativeMethods.HOST_ID,
                    IntPtr.Zero,
                    0);

                PreviewHwndInitialized?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            NativeMethods.DestroyWindow(hwnd.Handle);
        }
    }
}
