/*
 * Lays out the handle visuals of annotation adorners and keeps them the same size on screen at any
 * zoom. VisualAdorner keeps its child visuals in a VisualCollection and reports them to WPF
 * through the visual-child overrides, so whatever AddChild adds is rendered and hit-tested.
 * ArrowAdorner and ResizeAdorner divide thumb sizes by the zoom of the adorned element when
 * arranging. SelectionAdorner stretches two rectangles over the whole adorned area.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using AnnotationControls;
using Microsoft.FSharp.Collections;
using static DragThumb;

namespace ImageAnnotation.Adorners
{
  [Serializable()]
  public partial class VisualAdorner : Adorner
  {
    VisualCollection _children;
    /// <summary>
    /// Returns the index the visual got in the collection. WPF renders only the visuals reported by
    /// the two overrides below, and both read this same collection.
    /// </summary>
    public int AddChild(Visual child)
    {
      return _children.Add(child);
    }

    protected override int VisualChildrenCount
    {
      get { return _children.Count; }
    }

    protected override Visual GetVisualChild(int index)
    {
      return _children[index];
    }
  }

  [Serializable()]
  public partial class ArrowAdorner : VisualAdorner
  {
    IDragPoint tail;
    IDragPoint head;
    UIElement adornedElement;
    FSharpList<Tuple<IDragPoint, Thumb>> _thumbs;
    protected override Size ArrangeOverride(Size finalSize)
    {
      double zoom = ZoomTracker.GetZoom(adornedElement);
      foreach (var t in _thumbs)
      {
        IDragPoint dp = t.Item1;
        Thumb thumb = t.Item2;
        // Dividing by zoom cancels the element's scaling, and subtracting half the scaled size
        // centers the thumb on its drag point. For example, a 10-wide thumb at zoom 2 is arranged
        // 5 wide, starting 2.5 left of dp.X.
        thumb.Arrange(new Rect(
          dp.X - thumb.Width / (zoom * 2),
          dp.Y - thumb.Height / (zoom * 2),
          thumb.Width/zoom,
          thumb.Height/zoom));
      }

      return finalSize;
    }

    /// <summary>
    /// The cursor follows the slope of the arrow. Screen y grows downward, so if head minus tail
    /// is positive in one axis and negative in the other, the product is negative and the cursor
    /// is NE-SW; otherwise it is NW-SE, which includes horizontal and vertical arrows.
    /// </summary>
    void updateCursor(Thumb thumb)
    {
      double dx = head.X - tail.X;
      double dy = head.Y - tail.Y;

      // For example, head minus tail of (5, -3) gives -15, so the cursor is NE-SW.
      if (dx * dy < 0)
      {
        thumb.Cursor = Cursors.SizeNESW;
      }
      else
      {
        thumb.Cursor = Cursors.SizeNWSE;
      }
    }
  }

  [Serializable()]
  public partial class ResizeAdorner : VisualAdorner
  {
    FrameworkElement element;
    IDrawObject drawObj;
    double _minimumSize;

    protected override Size ArrangeOverride(Size finalSize)
    {
      double zoom = AnnotationControls.ZoomTracker.GetZoom(element);
      // All eight handles take the top-left thumb's rendered size scaled down by zoom. Their
      // positions are the element's corners and edge midpoints in its own coordinates.
      var size = new Size(_topLeft.ActualWidth/zoom, _topLeft.ActualHeight/zoom);
      _topLeft.Arrange(size.place(0, 0));
      _topRight.Arrange(size.place(element.ActualWidth, 0));
      _bottomLeft.Arrange(size.place(0, element.ActualHeight));
      _bottomRight.Arrange(size.place(element.ActualWidth, element.ActualHeight));
      _topMiddle.Arrange(size.place(element.ActualWidth / 2, 0));
      _bottomMiddle.Arrange(size.place(element.ActualWidth / 2, element.ActualHeight));
      _leftMiddle.Arrange(size.place(0, element.ActualHeight / 2));
      _rightMiddle.Arrange(size.place(element.ActualWidth, element.ActualHeight / 2));
      return finalSize;
    }

    void setLeft(double v)
    {
      // Moves the left edge to v while the right edge stays fixed and the width stays at least
      // _minimumSize. With left 100, width 50 and minimum 10, v = 150 is clamped to 140 and the
      // width becomes 10, while v = 80 gives width 70.
      double left = Math.Min(Canvas.GetLeft(element) + element.ActualWidth - _minimumSize, v);
      double dx = left - Canvas.GetLeft(element);
      
      Canvas.SetLeft(element, left);
      element.Width = Math.Max(element.ActualWidth - dx, _minimumSize);
    }

    void setTop(double v)
    {
      // Same rule for the top edge: the bottom edge stays put and the height never drops below
      // _minimumSize.
      double top = Math.Min(Canvas.GetTop(element) + element.ActualHeight - _minimumSize, v);
      double dy = top - Canvas.GetTop(element);

      Canvas.SetTop(element, top);
      element.Height = Math.Max(element.ActualHeight - dy, _minimumSize);
    }

    Thumb createThumb(IDragPoint dragPoint, System.Windows.Input.Cursor cursor)
    {
      Thumb thumb = DragThumb.create(dragPoint, drawObj, element, AcceptsMouseUp);
      thumb.Cursor = cursor;
      // Only a thumb added as a visual child is drawn and receives mouse input.
      AddChild(thumb);
      return thumb;
    }

    Thumb _topLeft;
    Thumb _topRight;
    Thumb _bottomLeft;
    Thumb _bottomRight;

    Thumb _topMiddle;
    Thumb _bottomMiddle;
    Thumb _leftMiddle;
    Thumb _rightMiddle;
  }

  [Serializable()]
  public partial class SelectionAdorner : VisualAdorner
  {
    Rectangle _outline;
    Rectangle _dash;

    protected override Size ArrangeOverride(Size finalSize)
    {
      Rect r = new Rect(finalSize);
      _outline.Arrange(r);
      _dash.Arrange(r);
      return finalSize;
    }
  }

}
