/*
 * Declares the user32 entry points that create and destroy a native window, along with flag values
 * to combine into CreateWindowEx's style arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoPlayerControls
{
	static class NativeMethods
	{
		public const Int32 WS_CHILD        = 0x40000000;
		public const Int32 WS_VISIBLE      = 0x10000000;
		public const Int32 HOST_ID         = 0x00000002;
		public const Int32 WS_CLIPCHILDREN = 0x02000000;
		public const Int32 WS_EX_TOOLWINDOW = 0x00000080;

		/// <summary>
		/// With CharSet.Unicode the strings marshal as UTF-16, and a failed call returns
		/// IntPtr.Zero.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode)]
		internal static extern IntPtr CreateWindowEx(
			  int     dwExStyle
			, string  lpszClassName
			, string  lpszWindowName
			, int     style
			, int     x
			, int     y
			, int     width
			, int     height
			, IntPtr  hwndParent
			, IntPtr  hMenu
			, IntPtr  hInst
			, [MarshalAs(UnmanagedType.AsAny)] object pvParam);

		/// <summary>
		/// Returns false when the window could not be destroyed.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Unicode)]
		internal static extern bool DestroyWindow(
			IntPtr  hwnd);
	}
}
