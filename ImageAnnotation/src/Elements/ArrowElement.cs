/*
 * An arrow annotation drawn as a WPF Shape whose geometry is a stroked shaft plus a filled
 * triangular head built from Tail and Head. Each change of either end rebuilds the geometry and
 * re-arranges the ArrowAdorner, which is created lazily and holds one grip per end. Hiding through
 * IDrawObject deselects the arrow and raises an event so the annotation count updates.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ImageAnnotation.Adorners;
using ImageAnnotation.Helpers;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Elements
{
    /// <summary>
    /// An arrow from Tail to Head in the paint colour. It sits at the canvas origin, so its points
    /// are canvas coordinates; grips on both ends move them.
    /// </summary>
    public class ArrowElement : Shape, IDrawObject
    {
        /// <summary>
        /// The adorner is built on first use, so arrows that are never selected get no grips.
        /// </summary>
        readonly Lazy<ArrowAdorner> _adorner;
        Point _tail, _head;
        Color _color;

        public ArrowElement(Color color, Point start)
        {
            // A new arrow has zero length; OperationEnded rejects it until the head is more than
            // 10 away.
            _tail = _head = start;
            StrokeThickness = 4;
            StrokeStartLineCap = PenLineCap.Round;
            setPaintColor(color);
            // Each axis setter builds a new Point and goes through Tail or Head, so every grip
            // step also calls Changed.
            _adorner = new Lazy<ArrowAdorner>(() => ElementHelper.adorn(this, new ArrowAdorner(this,
                new DragThumb.DragPoint(() => _tail.X, x => Tail = new Point(x, _tail.Y), () => _tail.Y, y => Tail = new Point(_tail.X, y)),
                new DragThumb.DragPoint(() => _head.X, x => Head = new Point(x, _head.Y), () => _head.Y, y => Head = new Point(_head.X, y)),
                this)));
        }

        public Point Tail { get => _tail; set { _tail = value; Changed(); } }
        public Point Head { get => _head; set { _head = value; Changed(); } }

        /// <summary>Redraws the arrow and puts its grips on the moved ends.</summary>
        void Changed()
        {
            // Measure is invalidated because the geometry's bounds change, visual because
            // DefiningGeometry must be rebuilt.
            InvalidateMeasure();
            InvalidateVisual();
            // Grips are re-arranged only when the adorner already exists, so moving an arrow never
            // creates one.
            if (_adorner.IsValueCreated)
                _adorner.Value.InvalidateArrange();
        }

        internal void setPaintColor(Color c)
        {
            _color = c;
            // The same brush strokes and fills, so the head triangle is solid.
            Stroke = Fill = new SolidColorBrush(c);
        }

        /// <summary>A line from the tail to the base of a filled head 16 long and 16 wide.</summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                // A zero-length arrow skips normalizing (which would give NaN), leaving d zero so
                // the head collapses to a point.
                Vector d = _head - _tail;
                if (d.Length > 0)
                    d.Normalize();
                var n = new Vector(-d.Y, d.X);
                // From tail (0,0) to head (100,0): d (1,0), n (0,1), base (84,0), head corners
                // (84,8) and (84,-8).
                Point b = _head - d * 16;
                var g = new StreamGeometry();
                using (var c = g.Open())
                {
                    // The shaft figure is neither filled nor closed, so it is only stroked; the
                    // head figure is both.
                    c.BeginFigure(_tail, false, false);
                    c.LineTo(b, true, false);
                    c.BeginFigure(_head, true, true);
                    c.LineTo(b + n * 8, true, true);
                    c.LineTo(b - n * 8, true, true);
                }
                g.Freeze();
                return g;
            }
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
        /// Arrows 10 units long or shorter are dropped when the drag ends.
        /// </summary>
        bool IDrawObject.OperationEnded() => (_head - _tail).Length > 10;

        void IDrawObject.Translate(Point offset)
        {
            var v = new Vector(offset.X, offset.Y);
            // The tail is set directly and the head through its setter, so both ends move with a
            // single Changed call.
            _tail += v;
            Head = _head + v;
        }

        Color IDrawObject.PaintColor
        {
            get => _color;
            // Passes setPaintColor, the current colour and the new one through
            // ElementHelper.updateWithUndo.
            set => ElementHelper.updateWithUndo(this, FuncConvert.FromAction<Color>(setPaintColor)).Invoke(_color).Invoke(value);
        }

        Color IDrawObject.SecondaryColor { get; set; }
        FSharpOption<ToolMode> IDrawObject.Tool => FSharpOption<ToolMode>.Some(ToolMode.Arrow);
        bool IDrawObject.IsAnnotation => true;
    }
}
