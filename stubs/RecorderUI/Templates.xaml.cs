// Stand-in for the outside library RecorderUI: the pieces the recorder windows' looks are made of.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using TechSmith.Win32.ScaleUI;

namespace RecorderUI
{
    public partial class Templates : ResourceDictionary
    {
        public Templates()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Picks by a bool: with one value, from the parameter "text if true|text if false"; with three
    /// values, the second if the first is true, else the third.
    /// </summary>
    public class PickConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var choices = ((string)parameter).Split('|');
            return value is bool b && b ? choices[0] : choices[1];
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            => values[0] is bool b && b ? values[1] : values[2];

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => Binding.DoNothing;

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            => null;
    }

    /// <summary>Lays its children over Area, a rectangle in screen points, inside its window.</summary>
    public class AreaPanel : Panel
    {
        public static readonly DependencyProperty AreaProperty = DependencyProperty.Register(
            nameof(Area), typeof(Rect), typeof(AreaPanel),
            new FrameworkPropertyMetadata(Rect.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        public Rect Area
        {
            get => (Rect)GetValue(AreaProperty);
            set => SetValue(AreaProperty, value);
        }

        /// <summary>Area in the coordinates of the window (which starts at its Left, Top).</summary>
        public Rect LocalArea
        {
            get
            {
                var window = Window.GetWindow(this);
                if (Area.IsEmpty || window == null)
                    return Rect.Empty;
                return new Rect(Area.X - window.Left, Area.Y - window.Top, Area.Width, Area.Height);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var area = LocalArea;
            foreach (UIElement child in InternalChildren)
                child.Measure(area.IsEmpty ? new Size(0, 0) : area.Size);
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var area = LocalArea;
            foreach (UIElement child in InternalChildren)
                child.Arrange(area.IsEmpty ? new Rect() : area);
            return finalSize;
        }
    }

    /// <summary>
    /// The frozen desktop, dimmed outside the area, with a frame the user drags to move the area
    /// and handles to size it. Runs the view model's drag commands; sizes follow its limits.
    /// </summary>
    public class SelectionEditorView : Grid
    {
        readonly Path _dim = new Path { Fill = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)), IsHitTestVisible = false };
        readonly AreaPanel _frame = new AreaPanel();
        Rect _start;
        Point _mouseStart;
        Rect _hole = Rect.Empty;
        Size _size;

        public SelectionEditorView()
        {
            var desktop = new Image { Stretch = Stretch.Fill };
            desktop.SetBinding(Image.SourceProperty, new Binding(nameof(ConfirmSelectionViewModel.DesktopBitmapSource)));
            _frame.SetBinding(AreaPanel.AreaProperty, new Binding("RecordingAreaPoints.Rect"));
            var handles = new Grid();
            handles.Children.Add(new Border { BorderBrush = Brushes.DodgerBlue, BorderThickness = new Thickness(2), IsHitTestVisible = false });
            handles.Children.Add(MakeThumb(Cursors.SizeAll, HorizontalAlignment.Stretch, VerticalAlignment.Stretch, true, true, true, true, Brushes.Transparent));
            handles.Children.Add(MakeThumb(Cursors.SizeNWSE, HorizontalAlignment.Left, VerticalAlignment.Top, true, true, false, false));
            handles.Children.Add(MakeThumb(Cursors.SizeNS, HorizontalAlignment.Center, VerticalAlignment.Top, false, true, false, false));
            handles.Children.Add(MakeThumb(Cursors.SizeNESW, HorizontalAlignment.Right, VerticalAlignment.Top, false, true, true, false));
            handles.Children.Add(MakeThumb(Cursors.SizeWE, HorizontalAlignment.Right, VerticalAlignment.Center, false, false, true, false));
            handles.Children.Add(MakeThumb(Cursors.SizeNWSE, HorizontalAlignment.Right, VerticalAlignment.Bottom, false, false, true, true));
            handles.Children.Add(MakeThumb(Cursors.SizeNS, HorizontalAlignment.Center, VerticalAlignment.Bottom, false, false, false, true));
            handles.Children.Add(MakeThumb(Cursors.SizeNESW, HorizontalAlignment.Left, VerticalAlignment.Bottom, true, false, false, true));
            handles.Children.Add(MakeThumb(Cursors.SizeWE, HorizontalAlignment.Left, VerticalAlignment.Center, true, false, false, false));
            _frame.Children.Add(handles);
            Children.Add(desktop);
            Children.Add(_dim);
            Children.Add(_frame);
            _frame.LayoutUpdated += (s, e) => UpdateDim();
        }

        ConfirmSelectionViewModel ViewModel => DataContext as ConfirmSelectionViewModel;

        void UpdateDim()
        {
            var hole = _frame.LocalArea;
            if (hole == _hole && RenderSize == _size && _dim.Data != null)
                return;
            _hole = hole;
            _size = RenderSize;
            var all = new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight));
            _dim.Data = hole.IsEmpty ? (Geometry)all
                : new GeometryGroup { FillRule = FillRule.EvenOdd, Children = { all, new RectangleGeometry(hole) } };
        }

        /// <summary>A handle; the flags say which edges of the area it moves (all four: the whole area).</summary>
        Thumb MakeThumb(Cursor cursor, HorizontalAlignment h, VerticalAlignment v, bool left, bool top, bool right, bool bottom, Brush fill = null)
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            var thumb = new Thumb
            {
                Cursor = cursor,
                HorizontalAlignment = h,
                VerticalAlignment = v,
                Background = fill ?? Brushes.DodgerBlue,
                Template = new ControlTemplate(typeof(Thumb)) { VisualTree = border },
            };
            if (fill == null)
            {
                thumb.Width = 10;
                thumb.Height = 10;
                thumb.Margin = new Thickness(-5);
            }
            thumb.DragStarted += (s, e) =>
            {
                _start = ViewModel?.RecordingAreaPoints?.Rect ?? Rect.Empty;
                _mouseStart = Mouse.GetPosition(this);
                ViewModel?.DragResizeStartedCommand?.Execute(null);
            };
            thumb.DragDelta += (s, e) =>
            {
                var area = ViewModel?.RecordingAreaPoints;
                if (area == null || _start.IsEmpty)
                    return;
                var delta = Mouse.GetPosition(this) - _mouseStart;
                area.Rect = Resize(_start, delta, left, top, right, bottom);
            };
            thumb.DragCompleted += (s, e) =>
            {
                var area = ViewModel?.RecordingAreaPoints;
                if (area != null)
                    ViewModel.DragResizeCompletedCommand?.Execute(area.Rect);
            };
            return thumb;
        }

        Rect Resize(Rect start, Vector delta, bool left, bool top, bool right, bool bottom)
        {
            if (left && top && right && bottom)
                return new Rect(start.X + delta.X, start.Y + delta.Y, start.Width, start.Height);
            double l = start.Left, t = start.Top, r = start.Right, b = start.Bottom;
            if (left) l = Math.Min(l + delta.X, r - 1);
            if (right) r = Math.Max(r + delta.X, l + 1);
            if (top) t = Math.Min(t + delta.Y, b - 1);
            if (bottom) b = Math.Max(b + delta.Y, t + 1);
            var size = Limit(new Size(r - l, b - t));
            return new Rect(left ? r - size.Width : l, top ? b - size.Height : t, size.Width, size.Height);
        }

        /// <summary>Holds a size (points) inside the view model's limits, in even pixels if it asks.</summary>
        Size Limit(Size size)
        {
            var vm = ViewModel;
            if (vm.EnableVideoScalingRestrictions)
            {
                size.Width = Math.Max(vm.SelectionMinSizePoints.Width, Math.Min(vm.SelectionMaxSizePoints.Width, size.Width));
                size.Height = Math.Max(vm.SelectionMinSizePoints.Height, Math.Min(vm.SelectionMaxSizePoints.Height, size.Height));
            }
            if (vm.SnapToEvenDimensions)
            {
                var pixels = PointToPixelTransform.TransformBounds(new Rect(size));
                var even = new Rect(0, 0, Math.Round(pixels.Width / 2) * 2, Math.Round(pixels.Height / 2) * 2);
                size = PixelToPointTransform.TransformBounds(even).Size;
            }
            return size;
        }
    }
}
