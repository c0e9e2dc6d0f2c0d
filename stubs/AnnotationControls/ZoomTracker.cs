// Stand-in for the outside library AnnotationControls: ZoomTracker, the inherited attached property
// "Zoom" that tells elements and their grips the on-screen scale of the annotation canvas.
using System.Windows;

namespace AnnotationControls
{
    public static class ZoomTracker
    {
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.RegisterAttached(
            "Zoom", typeof(double), typeof(ZoomTracker),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.Inherits));

        public static double GetZoom(DependencyObject element) => (double)element.GetValue(ZoomProperty);

        public static void SetZoom(DependencyObject element, double value) => element.SetValue(ZoomProperty, value);
    }
}
