/*
 * A rectangle annotation made with the Shape tool as a bordered outline or with the Highlight tool
 * as a translucent fill, both in the paint colour. Its ResizeAdorner is created lazily and gives
 * it eight grips with a minimum size of 10. Moving changes its canvas position, and hiding
 * deselects it and raises an event so the annotation count updates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ImageAnnotation.Adorners;
using ImageAnnotation.Helpers;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Elements
{
    /// <summary>
    /// A box drawn with the Shape tool (an outline of the paint colour) or the Highlight tool (a
    /// translucent fill of the paint colour).
    /// </summary>
    public class ShapeElement : Border, IDrawObject
    {
        readonly ToolMode _tool;
        readonly Lazy<ResizeAdorner> _adorner;
        Color _color;

        public ShapeElement(ToolMode tool, Color color)
        {
            _tool = tool;
            // The transparent background makes the whole box hit-testable, not just its 4-unit
            // border; Highlight boxes get no border.
            if (tool == ToolMode.Shape)
            {
                BorderThickness = new Thickness(4);
                Background = Brushes.Transparent;
            }
            setPaintColor(color);
            // Grips cannot shrink the box below 10 units on either side.
            _adorner = new Lazy<ResizeAdorner>(() => ElementHelper.adorn(this, new ResizeAdorner(this, this, 10)));
        }

        internal void setPaintColor(Color c)
        {
            _color = c;
            if (_tool == ToolMode.Highlight)
                Background = new SolidColorBrush(Color.FromArgb(0x66, c.R, c.G, c.B));
            else
                BorderBrush = new SolidColorBrush(c);
        }

        bool IDrawObject.IsVisible
        {
            get => Visibility == Visibility.Visible;
            set
            {
                if (value)
                    Visibility = Visibility.Visible;
                else
                {
                    ((IDrawObject)this).OnDeselected();
                    Visibility = Visibility.Hidden;
                    DrawEvents.raiseEvent(this, DrawObjectEvent.AnnotationCountChangedEvent, new RoutedEventArgs());
                }
            }
        }

        void IDrawObject.OnSelected() => _adorner.Value.Visibility = Visibility.Visible;
        void IDrawObject.OnDeselected() => _adorner.Value.Visibility = Visibility.Hidden;
        void IDrawObject.OperationStarted() { }
        /// <summary>
        /// Both sides must exceed 10 units when the drag ends, or the box is dropped.
        /// </summary>
        bool IDrawObject.OperationEnded() => ActualWidth > 10 && ActualHeight > 10;

        void IDrawObject.Translate(Point offset)
        {
            // Translating shifts the attached Canvas.Left and Canvas.Top by the offset.
            Canvas.SetLeft(this, Canvas.GetLeft(this) + offset.X);
            Canvas.SetTop(this, Canvas.GetTop(this) + offset.Y);
        }

        Color IDrawObject.PaintColor
        {
            get => _color;
            set => ElementHelper.updateWithUndo(this, FuncConvert.FromAction<Color>(setPaintColor)).Invoke(_color).Invoke(value);
        }

        Color IDrawObject.SecondaryColor { get; set; }
        FSharpOption<ToolMode> IDrawObject.Tool => FSharpOption<ToolMode>.Some(_tool);
        bool IDrawObject.IsAnnotation => true;
    }
}
