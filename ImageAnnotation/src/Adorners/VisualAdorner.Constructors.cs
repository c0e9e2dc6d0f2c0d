/*
 * Constructors for the adorners that draw selection grips and outlines over annotations.
 * VisualAdorner keeps its children in a VisualCollection. ArrowAdorner puts one DragThumb grip on
 * each end of an arrow. ResizeAdorner builds eight grips from DragPoints whose getters read the
 * element's box on its canvas and whose setters move or resize it. SelectionAdorner only draws an
 * outline and lets clicks pass through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.FSharp.Collections;
using static DragThumb;

namespace ImageAnnotation.Adorners
{
    public partial class VisualAdorner
    {
        public VisualAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The collection's parent is this adorner, so every child added to it becomes a visual
            // child of the adorner.
            _children = new VisualCollection(this);
        }
    }

    public partial class ArrowAdorner
    {
        public ArrowAdorner(FrameworkElement adornedElement, IDragPoint tail, IDragPoint head, IDrawObject drawObj) : base(adornedElement)
        {
            this.adornedElement = adornedElement;
            this.tail = tail;
            this.head = head;
            // Each grip comes from DragThumb.create with AcceptsMouseUp, so a finished drag that
            // changed the point raises an undoable operation; the cursor is set once here and
            // again on every drag step.
            Tuple<IDragPoint, Thumb> grip(IDragPoint point)
            {
                Thumb thumb = DragThumb.create(point, drawObj, adornedElement, AcceptsMouseUp);
                thumb.DragDelta += (s, e) => updateCursor(thumb);
                updateCursor(thumb);
                AddChild(thumb);
                return Tuple.Create(point, thumb);
            }
            // The F# list pairs each point with its thumb, tail first, then head.
            _thumbs = ListModule.OfArray(new[] { grip(tail), grip(head) });
        }
    }

    public partial class ResizeAdorner
    {
        public ResizeAdorner(FrameworkElement element, IDrawObject drawObj, double minimumSize) : base(element)
        {
            this.element = element;
            this.drawObj = drawObj;
            _minimumSize = minimumSize;
            // The getters read the element's live canvas position and actual size, so right and
            // bottom always follow the current box (left 100, ActualWidth 50 gives right 150).
            Func<double> left = () => Canvas.GetLeft(element), top = () => Canvas.GetTop(element);
            Func<double> right = () => left() + element.ActualWidth, bottom = () => top() + element.ActualHeight;
            // Moving the right or bottom edge sets the size, clamped at _minimumSize: with left
            // 100 and minimum 10, dragging the right edge to 105 gives width 10, not 5.
            Action<double> setRight = v => element.Width = Math.Max(v - left(), _minimumSize);
            Action<double> setBottom = v => element.Height = Math.Max(v - top(), _minimumSize);
            // Writes to this setter are ignored, so the middle grips change only one axis while
            // their other getter still reports left, top or right.
            Action<double> fixedAxis = v => { };
            _topLeft = createThumb(new DragPoint(left, setLeft, top, setTop), Cursors.SizeNWSE);
            _topRight = createThumb(new DragPoint(right, setRight, top, setTop), Cursors.SizeNESW);
            _bottomLeft = createThumb(new DragPoint(left, setLeft, bottom, setBottom), Cursors.SizeNESW);
            _bottomRight = createThumb(new DragPoint(right, setRight, bottom, setBottom), Cursors.SizeNWSE);
            _topMiddle = createThumb(new DragPoint(left, fixedAxis, top, setTop), Cursors.SizeNS);
            _bottomMiddle = createThumb(new DragPoint(left, fixedAxis, bottom, setBottom), Cursors.SizeNS);
            _leftMiddle = createThumb(new DragPoint(left, setLeft, top, fixedAxis), Cursors.SizeWE);
            _rightMiddle = createThumb(new DragPoint(right, setRight, top, fixedAxis), Cursors.SizeWE);
        }
    }

    public partial class SelectionAdorner
    {
        public SelectionAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The outline ignores hit tests, so presses reach the element underneath.
            IsHitTestVisible = false;
            _outline = new Rectangle { Stroke = Brushes.White };
            // The black dashes, 4 on and 4 off in units of stroke thickness, are added after the
            // white rectangle and so drawn over it.
            _dash = new Rectangle { Stroke = Brushes.Black, StrokeDashArray = new DoubleCollection { 4, 4 } };
            AddChild(_outline);
            AddChild(_dash);
        }
    }
}
