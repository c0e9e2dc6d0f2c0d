using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using AnnotationControls;
using ImageAnnotation;
using ImageAnnotation.Helpers;
using Microsoft.FSharp.Core;

/// <summary>
/// Grips that move a point of an object (a corner, an arrow end) with the mouse.
/// </summary>
public static class DragThumb
{
    /// <summary>A point of an object, in the coordinates of the object's canvas.</summary>
    public interface IDragPoint
    {
        double X { get; set; }
        double Y { get; set; }
    }

    public sealed class DragPoint : IDragPoint
    {
        readonly Func<double> _getX, _getY;
        readonly Action<double> _setX, _setY;

        public DragPoint(Func<double> getX, Action<double> setX, Func<double> getY, Action<double> setY)
        {
            _getX = getX; _setX = setX; _getY = getY; _setY = setY;
        }

        public double X { get => _getX(); set => _setX(value); }
        public double Y { get => _getY(); set => _setY(value); }
    }

    /// <summary>Passed to create: the mouse-up that ends a grip's drag records the change for undo.</summary>
    public const bool AcceptsMouseUp = true;

    public static Thumb create(IDragPoint point, IDrawObject drawObj, FrameworkElement element, bool acceptsMouseUp)
    {
        var thumb = new Thumb { Width = 10, Height = 10 };
        // Gives the grip its size before the adorner first arranges it; scaling by 1 / zoom keeps it
        // 10 on screen at every zoom, filling the slot the adorner arranges it in.
        thumb.Arrange(new Rect(0, 0, 10, 10));
        var scale = new ScaleTransform();
        var zoom = new Binding { Path = new PropertyPath(ZoomTracker.ZoomProperty), Source = element, Converter = new Inverse() };
        BindingOperations.SetBinding(scale, ScaleTransform.ScaleXProperty, zoom);
        BindingOperations.SetBinding(scale, ScaleTransform.ScaleYProperty, zoom);
        thumb.LayoutTransform = scale;
        double x0 = 0, y0 = 0;
        thumb.DragStarted += (s, e) => { x0 = point.X; y0 = point.Y; drawObj.OperationStarted(); };
        thumb.DragDelta += (s, e) =>
        {
            var p = Mouse.GetPosition((IInputElement)VisualTreeHelper.GetParent(element));
            point.X = p.X;
            point.Y = p.Y;
            (VisualTreeHelper.GetParent(thumb) as UIElement)?.InvalidateArrange();
        };
        thumb.DragCompleted += (s, e) =>
        {
            drawObj.OperationEnded();
            double x1 = point.X, y1 = point.Y;
            if (acceptsMouseUp && (x1 != x0 || y1 != y0))
                DrawEvents.raiseOperationCompleted(element, new DrawOperation(moveTo(point, x0, y0), moveTo(point, x1, y1)));
        };
        return thumb;
    }

    sealed class Inverse : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => 1 / (double)value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    static FSharpFunc<AnnotationState, AnnotationState> moveTo(IDragPoint point, double x, double y) =>
        FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { point.X = x; point.Y = y; return s; });
}

namespace ImageAnnotation.Adorners
{
    public static class Utils
    {
        /// <summary>The element's box on its canvas.</summary>
        public static Rect getCanvasRect(FrameworkElement element) =>
            new Rect(Canvas.GetLeft(element), Canvas.GetTop(element), element.ActualWidth, element.ActualHeight);

        /// <summary>A rectangle of this size centred on (x, y).</summary>
        public static Rect place(this Size size, double x, double y) =>
            new Rect(x - size.Width / 2, y - size.Height / 2, size.Width, size.Height);
    }
}
