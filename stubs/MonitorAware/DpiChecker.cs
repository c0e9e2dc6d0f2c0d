// Stand-in for the outside library MonitorAware: the system's and a screen area's DPI.
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace MonitorAware.Models
{
    public struct Dpi
    {
        public Dpi(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public static class DpiChecker
    {
        const int LOGPIXELSX = 88;
        const int LOGPIXELSY = 90;
        const int MDT_EFFECTIVE_DPI = 0;
        const int MONITOR_DEFAULTTONEAREST = 2;

        /// <summary>The system DPI (96 = 100%); 96 where there is no Windows display.</summary>
        public static Dpi GetSystemDpi()
        {
            try
            {
                var dc = GetDC(IntPtr.Zero);
                try
                {
                    return new Dpi(GetDeviceCaps(dc, LOGPIXELSX), GetDeviceCaps(dc, LOGPIXELSY));
                }
                finally
                {
                    ReleaseDC(IntPtr.Zero, dc);
                }
            }
            catch (DllNotFoundException)
            {
                return new Dpi(96, 96);
            }
            catch (EntryPointNotFoundException)
            {
                return new Dpi(96, 96);
            }
        }

        /// <summary>The DPI of the monitor nearest to the centre of a pixel rectangle.</summary>
        public static Dpi GetDpiFromRect(Rect rect)
        {
            try
            {
                var centre = new POINT { X = (int)(rect.X + rect.Width / 2), Y = (int)(rect.Y + rect.Height / 2) };
                var monitor = MonitorFromPoint(centre, MONITOR_DEFAULTTONEAREST);
                if (GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out var x, out var y) == 0)
                    return new Dpi(x, y);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            return GetSystemDpi();
        }

        [StructLayout(LayoutKind.Sequential)]
        struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport("user32.dll")]
        static extern IntPtr MonitorFromPoint(POINT pt, int flags);

        [DllImport("shcore.dll")]
        static extern int GetDpiForMonitor(IntPtr monitor, int dpiType, out uint dpiX, out uint dpiY);
    }
}
