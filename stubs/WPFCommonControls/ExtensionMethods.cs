// Stand-in for the outside library WPFCommonControls: tree walking and window placement helpers.
using System.Windows;
using System.Windows.Media;

namespace WPFCommonControls.ExtensionMethods
{
    public static class DependencyObjectExtensions
    {
        /// <summary>The nearest logical ancestor of type T, or null.</summary>
        public static T FindLogicalAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = LogicalTreeHelper.GetParent(element); parent != null; parent = LogicalTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }

        /// <summary>The nearest visual ancestor of type T, or null.</summary>
        public static T FindVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }
    }

    public static class ObjectExtensions
    {
        public static T As<T>(this object value) where T : class => value as T;
    }

    public static class WindowExtensions
    {
        /// <summary>
        /// Places the window on a rectangle given in screen pixels. Works before the window has a
        /// handle: the pixels are turned into device-independent units with the window's DPI when it
        /// is shown, else with the system DPI.
        /// </summary>
        public static void MoveWindow(this Window window, double left, double top, double width, double height)
        {
            var source = PresentationSource.FromVisual(window);
            double scaleX, scaleY;
            if (source?.CompositionTarget != null)
            {
                var fromDevice = source.CompositionTarget.TransformFromDevice;
                scaleX = fromDevice.M11;
                scaleY = fromDevice.M22;
            }
            else
            {
                var dpi = MonitorAware.Models.DpiChecker.GetSystemDpi();
                scaleX = 96.0 / dpi.X;
                scaleY = 96.0 / dpi.Y;
            }
            window.Left = left * scaleX;
            window.Top = top * scaleY;
            window.Width = width * scaleX;
            window.Height = height * scaleY;
        }
    }
}
