// Stand-in for the outside library ObsaDex.Win32: conversion between WPF points and screen pixels
// at the system DPI.
using System.Windows;
using MonitorAware.Models;

namespace ObsaDex.Win32
{
    public static class ScaleUI
    {
        static Dpi _dpi = DpiChecker.GetSystemDpi();

        /// <summary>Reads the system DPI again (it can change while the app runs).</summary>
        public static void InitializeToCurrentDPI()
        {
            _dpi = DpiChecker.GetSystemDpi();
        }

        public static Size ConvertPointsToPixels(Size points)
        {
            return new Size(points.Width * _dpi.X / 96.0, points.Height * _dpi.Y / 96.0);
        }

        public static void ConvertPointsToPixels(ref Rect rect)
        {
            rect = Scale(rect, _dpi.X / 96.0, _dpi.Y / 96.0);
        }

        public static Rect ConvertPixelsToPoints(Rect pixels)
        {
            return Scale(pixels, 96.0 / _dpi.X, 96.0 / _dpi.Y);
        }

        static Rect Scale(Rect rect, double sx, double sy)
        {
            if (rect.IsEmpty)
                return rect;
            return new Rect(rect.X * sx, rect.Y * sy, rect.Width * sx, rect.Height * sy);
        }
    }
}
