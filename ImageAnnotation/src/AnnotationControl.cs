/*
 * A WPF control that shows a capture on a Canvas inside an AdornerDecorator and lets the user
 * draw, select, move, hide, undo and redo annotation elements. Its editing state lives in an
 * immutable AnnotationState held by a StateDispatcher.Dispatcher, and every change is a
 * state-to-state function passed to Update, which also recounts annotations and asks WPF to
 * requery commands. A press queues an update that selects or creates an object, mouse moves then
 * resize or translate it directly, and the capture's end queues a second update that keeps or
 * drops it and pushes a DrawOperation whose Undo and Redo functions replay the change. Setting a
 * new image clears the canvas and replaces the dispatcher, discarding history and selection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ImageAnnotation.Elements;
using ImageAnnotation.Helpers;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace ImageAnnotation
{
    /// <summary>
    /// The annotation canvas: shows the capture at its pixel size (scaled by ZoomScale / DpiScale) and
    /// lets the user draw, select, move, delete, undo and redo annotations. Every change goes through
    /// the StateDispatcher; undo and redo walk the state's history of DrawOperations.
    /// Commands: ApplicationCommands.Undo / Redo / Delete and SelectToolCommand (parameter: a ToolMode
    /// or its name) with this control as the command target.
    /// </summary>
    public class AnnotationControl : UserControl
    {
        /// <summary>
        /// The handler at the SelectTool binding parses e.Parameter.ToString() with Enum.Parse, so
        /// a ToolMode value, its name, or its numeric value as a string all select the tool.
        /// </summary>
        public static readonly RoutedCommand SelectToolCommand = new RoutedCommand("SelectTool", typeof(AnnotationControl));

        /// <summary>
        /// A new image resets the canvas and history through SetImage; this property does not bind
        /// two-way by default.
        /// </summary>
        public static readonly DependencyProperty PreviewImageSourceProperty = Register("PreviewImageSource", typeof(BitmapSource), null,
            (c, e) => c.SetImage((BitmapSource)e.NewValue), false);
        /// <summary>
        /// Only the state's tool changes; objects already on the canvas keep what they were drawn
        /// with.
        /// </summary>
        public static readonly DependencyProperty ToolProperty = Register("Tool", typeof(ToolMode), ToolMode.Arrow,
            (c, e) => c.Update(s => With(s, tool: (ToolMode)e.NewValue)));
        /// <summary>
        /// A new default colour is also given to the selected object, but only when its PaintColor
        /// differs, so that object's setter is not called for an unchanged colour.
        /// </summary>
        public static readonly DependencyProperty DefaultAnnotationColorProperty = Register("DefaultAnnotationColor", typeof(Color), Colors.Red,
            (c, e) => c.Update(s => { var v = (Color)e.NewValue; ApplyToSelected(s, d => d.PaintColor != v, d => d.PaintColor = v); return With(s, color: v); }));
        public static readonly DependencyProperty DefaultCalloutColorProperty = Register("DefaultCalloutColor", typeof(Color), Colors.Black,
            (c, e) => c.Update(s => { var v = (Color)e.NewValue; ApplyToSelected(s, d => d.SecondaryColor != v, d => d.SecondaryColor = v); return With(s, secondary: v); }));
        /// <summary>
        /// Font family and size reach the selected object only when it is a TextBlockElement; the
        /// defaults in the state change either way.
        /// </summary>
        public static readonly DependencyProperty DefaultCalloutFontFamilyProperty = Register("DefaultCalloutFontFamily", typeof(FontFamily), new FontFamily("Arial"),
            (c, e) => c.Update(s => { var v = (FontFamily)e.NewValue; ApplyToSelected(s, d => d is TextBlockElement, d => ((TextBlockElement)d).TextFontFamily = v); return With(s, font: v); }));
        public static readonly DependencyProperty DefaultCalloutFontSizeProperty = Register("DefaultCalloutFontSize", typeof(double), 16.0,
            (c, e) => c.Update(s => { var v = (double)e.NewValue; ApplyToSelected(s, d => d is TextBlockElement, d => ((TextBlockElement)d).TextFontSize = v); return With(s, size: v); }));
        /// <summary>Visible annotations on the canvas; binds two-way so a view model can read it.</summary>
        public static readonly DependencyProperty AnnotationCountProperty = Register("AnnotationCount", typeof(int), 0, null);
        /// <summary>Executed with the ToolMode of each object the user draws.</summary>
        public static readonly DependencyProperty DrawObjectCreatedCommandProperty = Register("DrawObjectCreatedCommand", typeof(ICommand), null, null, false);
        /// <summary>
        /// ZoomScale and DpiScale both trigger Rescale, which uses their quotient as the display
        /// scale.
        /// </summary>
        public static readonly DependencyProperty ZoomScaleProperty = Register("ZoomScale", typeof(double), 1.0, (c, e) => c.Rescale(), false);
        /// <summary>96 DPI is 1.0; the capture's pixels are shown 1:1 at ZoomScale 1.</summary>
        public static readonly DependencyProperty DpiScaleProperty = Register("DpiScale", typeof(double), 1.0, (c, e) => c.Rescale(), false);

        /// <summary>
        /// The canvas is sized to the capture's pixels in SetImage; ClipToBounds hides any part of
        /// an annotation drawn past its edges.
        /// </summary>
        readonly Canvas _canvas = new Canvas { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, ClipToBounds = true };
        readonly Image _image = new Image { Stretch = Stretch.Fill };
        /// <summary>
        /// The host carries the zoom transform and supplies the adorner layer that holds selection
        /// grips.
        /// </summary>
        readonly AdornerDecorator _host;
        /// <summary>
        /// Replaced in SetImage, which drops the old state with its undo and redo lists.
        /// </summary>
        StateDispatcher.Dispatcher _dispatcher;
        /// <summary>
        /// _drawing is the object the current press is drawing and _moving the annotation it drags;
        /// both are set inside the press's update and cleared inside OnDragEnded's.
        /// </summary>
        IDrawObject _drawing, _moving;
        /// <summary>
        /// _start is the press point and _last the point of the last applied move step, so moves
        /// translate by small deltas while _last - _start is the whole offset for undo.
        /// </summary>
        Point _start, _last;

        public AnnotationControl()
        {
            // Focusable lets Focus() in OnMouseDown succeed so keyboard commands such as Undo and
            // Delete route to this control.
            Focusable = true;
            _canvas.Children.Add(_image);
            _host = new AdornerDecorator { Child = _canvas, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            Content = _host;
            // The first state takes the current dependency property values; SetImage builds a
            // fresh one the same way.
            _dispatcher = new StateDispatcher.Dispatcher(NewState());
            _canvas.MouseLeftButtonDown += OnMouseDown;
            _canvas.MouseMove += OnMouseMove;
            // Releasing capture raises LostMouseCapture, so OnDragEnded handles a mouse-up and any
            // other loss of capture alike.
            _canvas.MouseLeftButtonUp += (s, e) => _canvas.ReleaseMouseCapture();
            _canvas.LostMouseCapture += OnDragEnded;
            // An OperationCompleted event bubbling up from a child, such as a finished grip drag,
            // becomes a new undo step.
            AddHandler(DrawObjectEvent.OperationCompletedEvent, new RoutedEventHandler((s, e) => Update(st => Push(st, ((OperationCompletedEventArgs)e).Operation))));
            AddHandler(DrawObjectEvent.AnnotationCountChangedEvent, new RoutedEventHandler((s, e) => Recount()));
            AddHandler(DrawObjectEvent.SelectSecondaryColorEvent, new RoutedEventHandler((s, e) => SetCurrentValue(DefaultCalloutColorProperty, ((SelectSecondaryColorEventArgs)e).Color)));
            AddHandler(DrawObjectEvent.ObjectCreatedEvent, new RoutedEventHandler(OnObjectCreated));
            // CanExecute goes through Check, which is false while an update is pending, so Undo,
            // Redo and Delete are briefly disabled during updates.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, (s, e) => Undo(), (s, e) => e.CanExecute = Check(st => !st.Undo.IsEmpty)));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, (s, e) => Redo(), (s, e) => e.CanExecute = Check(st => !st.Redo.IsEmpty)));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, (s, e) => Delete(), (s, e) => e.CanExecute = Check(st => st.SelectedObject != null)));
            CommandBindings.Add(new CommandBinding(SelectToolCommand, (s, e) => SetCurrentValue(ToolProperty, Enum.Parse(typeof(ToolMode), e.Parameter.ToString()))));
        }

        public BitmapSource PreviewImageSource { get => (BitmapSource)GetValue(PreviewImageSourceProperty); set => SetValue(PreviewImageSourceProperty, value); }
        public ToolMode Tool { get => (ToolMode)GetValue(ToolProperty); set => SetValue(ToolProperty, value); }
        public Color DefaultAnnotationColor { get => (Color)GetValue(DefaultAnnotationColorProperty); set => SetValue(DefaultAnnotationColorProperty, value); }
        public Color DefaultCalloutColor { get => (Color)GetValue(DefaultCalloutColorProperty); set => SetValue(DefaultCalloutColorProperty, value); }
        public FontFamily DefaultCalloutFontFamily { get => (FontFamily)GetValue(DefaultCalloutFontFamilyProperty); set => SetValue(DefaultCalloutFontFamilyProperty, value); }
        public double DefaultCalloutFontSize { get => (double)GetValue(DefaultCalloutFontSizeProperty); set => SetValue(DefaultCalloutFontSizeProperty, value); }
        public int AnnotationCount { get => (int)GetValue(AnnotationCountProperty); set => SetValue(AnnotationCountProperty, value); }
        public ICommand DrawObjectCreatedCommand { get => (ICommand)GetValue(DrawObjectCreatedCommandProperty); set => SetValue(DrawObjectCreatedCommandProperty, value); }
        public double ZoomScale { get => (double)GetValue(ZoomScaleProperty); set => SetValue(ZoomScaleProperty, value); }
        public double DpiScale { get => (double)GetValue(DpiScaleProperty); set => SetValue(DpiScaleProperty, value); }

        /// <summary>Raised (bubbling, ObjectCreatedEventArgs) when the user finishes drawing an object.</summary>
        public event RoutedEventHandler ObjectCreated
        {
            add { AddHandler(DrawObjectEvent.ObjectCreatedEvent, value); }
            remove { RemoveHandler(DrawObjectEvent.ObjectCreatedEvent, value); }
        }

        /// <summary>The capture with its visible annotations, at the capture's pixel size.</summary>
        public BitmapSource RenderImage()
        {
            var source = PreviewImageSource;
            if (source == null)
                return null;
            // Lays out annotations added or moved since the last pass so the render shows their
            // current positions.
            _canvas.UpdateLayout();
            // At 96 DPI one canvas unit is one pixel; the zoom transform sits on _host, not
            // _canvas, so the bitmap matches the capture's size at any zoom.
            var bitmap = new RenderTargetBitmap(source.PixelWidth, source.PixelHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(_canvas);
            // Freezing makes the returned bitmap read-only and usable from other threads.
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Moves the head of Undo to the front of Redo and runs its Undo function on that new
        /// state; an empty list leaves the state unchanged. With Undo [move, draw] and Redo [] the
        /// result is Undo [draw], Redo [move], and the move's undo translates the object back.
        /// </summary>
        public void Undo() => Update(s => s.Undo.IsEmpty ? s : s.Undo.Head.Undo.Invoke(With(s, undo: s.Undo.Tail, redo: FSharpList<DrawOperation>.Cons(s.Undo.Head, s.Redo))));

        /// <summary>
        /// The mirror of Undo: the head of Redo moves back onto Undo and its Redo function replays
        /// the change.
        /// </summary>
        public void Redo() => Update(s => s.Redo.IsEmpty ? s : s.Redo.Head.Redo.Invoke(With(s, undo: FSharpList<DrawOperation>.Cons(s.Redo.Head, s.Undo), redo: s.Redo.Tail)));

        /// <summary>Hides the selected object; undo shows it again.</summary>
        public void Delete() => Update(s =>
        {
            // With nothing selected, Delete changes nothing and adds no step.
            if (s.SelectedObject == null)
                return s;
            var d = s.SelectedObject.Value;
            // Hide runs first, which also clears the selection because d is selected; the pushed
            // step shows d on undo and hides it on redo, and Push empties the redo list.
            return Push(Hide(d).Invoke(s), new DrawOperation(Show(d), Hide(d)));
        });

        /// <summary>
        /// A null changed callback is allowed, as for AnnotationCount and the command property;
        /// properties bind two-way unless twoWay is false.
        /// </summary>
        static DependencyProperty Register(string name, Type type, object defaultValue, Action<AnnotationControl, DependencyPropertyChangedEventArgs> changed, bool twoWay = true) =>
            DependencyProperty.Register(name, type, typeof(AnnotationControl), new FrameworkPropertyMetadata(defaultValue,
                twoWay ? FrameworkPropertyMetadataOptions.BindsTwoWayByDefault : FrameworkPropertyMetadataOptions.None, (o, e) => changed?.Invoke((AnnotationControl)o, e)));

        /// <summary>
        /// The scale is ZoomScale / DpiScale, as in Rescale; resizing is off, nothing is selected
        /// and both histories are empty.
        /// </summary>
        AnnotationState NewState() => new AnnotationState(_canvas, ZoomScale / DpiScale, false, null,
            DefaultAnnotationColor, DefaultCalloutColor, DefaultCalloutFontFamily, DefaultCalloutFontSize, Tool, null,
            FSharpList<DrawOperation>.Empty, FSharpList<DrawOperation>.Empty);

        /// <summary>
        /// Copies s with only the given fields replaced and null meaning keep; selection,
        /// EnableResize and Resizer always carry over. An empty FSharpList is a real non-null list,
        /// so Push can pass it to clear Redo.
        /// </summary>
        static AnnotationState With(AnnotationState s, ToolMode? tool = null, Color? color = null, Color? secondary = null, FontFamily font = null,
            double? size = null, double? scale = null, FSharpList<DrawOperation> undo = null, FSharpList<DrawOperation> redo = null) =>
            new AnnotationState(s.Canvas, scale ?? s.Scale, s.EnableResize, s.Resizer, color ?? s.Color, secondary ?? s.SecondaryColor,
                font ?? s.CalloutFontFamily, size ?? s.CalloutFontSize, tool ?? s.ToolMode, s.SelectedObject, undo ?? s.Undo, redo ?? s.Redo);

        /// <summary>Moves the selection to d (null: nothing selected).</summary>
        static AnnotationState Select(AnnotationState s, IDrawObject d)
        {
            // Selection callbacks fire only on a real change, so pressing an already selected
            // object does not hide and reshow its adorner.
            var old = s.SelectedObject?.Value;
            if (old != d)
            {
                old?.OnDeselected();
                d?.OnSelected();
            }
            return new AnnotationState(s.Canvas, s.Scale, s.EnableResize, s.Resizer, s.Color, s.SecondaryColor, s.CalloutFontFamily,
                s.CalloutFontSize, s.ToolMode, d == null ? null : FSharpOption<IDrawObject>.Some(d), s.Undo, s.Redo);
        }

        /// <summary>
        /// Applies only to the selected object and only when the test holds for it.
        /// </summary>
        static void ApplyToSelected(AnnotationState s, Func<IDrawObject, bool> when, Action<IDrawObject> apply)
        {
            if (s.SelectedObject != null && when(s.SelectedObject.Value))
                apply(s.SelectedObject.Value);
        }

        /// <summary>A new step on the undo history; it clears the redo history.</summary>
        static AnnotationState Push(AnnotationState s, DrawOperation op) => With(s, undo: FSharpList<DrawOperation>.Cons(op, s.Undo), redo: FSharpList<DrawOperation>.Empty);

        /// <summary>
        /// Show only makes d visible and returns the state unchanged.
        /// </summary>
        static FSharpFunc<AnnotationState, AnnotationState> Show(IDrawObject d) =>
            FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { d.IsVisible = true; return s; });

        /// <summary>
        /// Hiding also drops the selection when d was selected, so a deleted or undone object never
        /// stays selected.
        /// </summary>
        static FSharpFunc<AnnotationState, AnnotationState> Hide(IDrawObject d) =>
            FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { d.IsVisible = false; return s.SelectedObject?.Value == d ? Select(s, null) : s; });

        /// <summary>
        /// Translates d by v; a move's undo passes the negated offset.
        /// </summary>
        static FSharpFunc<AnnotationState, AnnotationState> Move(IDrawObject d, Vector v) =>
            FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { d.Translate(new Point(v.X, v.Y)); return s; });

        /// <summary>Queues fn on the dispatcher; the count and the commands' state follow every update.</summary>
        void Update(Func<AnnotationState, AnnotationState> fn) =>
            FSharpAsync.StartImmediate(_dispatcher.Dispatch(FuncConvert.FromFunc<AnnotationState, AnnotationState>(s =>
            {
                // Recount and the requery run inside the dispatched function, after fn, so they
                // see its effects.
                var result = fn(s);
                Recount();
                CommandManager.InvalidateRequerySuggested();
                return result;
            })), null);

        /// <summary>False while an update is pending.</summary>
        bool Check(Func<AnnotationState, bool> fn) => _dispatcher.Check(FuncConvert.FromFunc(fn))?.Value ?? false;

        /// <summary>
        /// Hidden objects stay on the canvas as children for undo, so the count checks IsVisible as
        /// well as IsAnnotation.
        /// </summary>
        void Recount() => SetCurrentValue(AnnotationCountProperty,
            _canvas.Children.OfType<IDrawObject>().Count(d => d.IsAnnotation && d.IsVisible));

        void SetImage(BitmapSource image)
        {
            // Clearing removes every annotation; the image is added back as the only child.
            _canvas.Children.Clear();
            _canvas.Children.Add(_image);
            _image.Source = image;
            // A null image gives a 0 by 0 canvas and image.
            _canvas.Width = _image.Width = image?.PixelWidth ?? 0;
            _canvas.Height = _image.Height = image?.PixelHeight ?? 0;
            // A new dispatcher discards the previous state, its history and its selection.
            _dispatcher = new StateDispatcher.Dispatcher(NewState());
            Recount();
        }

        void Rescale()
        {
            // With ZoomScale 1 at DpiScale 1.5 (144 DPI) the scale is about 0.667, so one capture
            // pixel covers one physical screen pixel.
            double scale = ZoomScale / DpiScale;
            _host.LayoutTransform = new ScaleTransform(scale, scale);
            // Publishes the scale on the canvas as ZoomTracker's attached zoom value.
            AnnotationControls.ZoomTracker.SetZoom(_canvas, scale);
            // Re-arranges the adorners under the new transform.
            _host.AdornerLayer.Update();
            // The state's Scale follows through the dispatcher, after the transform has already
            // been applied.
            Update(s => With(s, scale: scale));
        }

        void OnObjectCreated(object sender, RoutedEventArgs e)
        {
            var tool = ((ObjectCreatedEventArgs)e).Tool;
            var command = DrawObjectCreatedCommand;
            // The command runs only when it reports that it can execute with the created object's
            // tool.
            if (command != null && command.CanExecute(tool))
                command.Execute(tool);
        }

        /// <summary>
        /// A press on an annotation selects it and starts moving it; elsewhere it starts a new object
        /// of the current tool (a tool that draws nothing only clears the selection).
        /// </summary>
        void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Takes focus so keyboard commands target this control after a click.
            Focus();
            // Every press resets both _start and _last to the press point.
            var p = _start = _last = e.GetPosition(_canvas);
            var o = e.OriginalSource as DependencyObject;
            // Walks up the visual tree from the element under the mouse to the nearest
            // IDrawObject; the walk stops at null or at a non-Visual, and then hit stays null.
            while (o is Visual && !(o is IDrawObject))
                o = VisualTreeHelper.GetParent(o);
            var hit = o is IDrawObject h && h.IsAnnotation ? h : null;
            // Capturing keeps mouse moves and the release flowing to the canvas even outside its
            // bounds.
            _canvas.CaptureMouse();
            Update(s =>
            {
                // A press on an annotation selects it and makes it the object that mouse moves
                // drag.
                if (hit != null)
                    return Select(s, _moving = hit);
                var d = Create(s, p);
                // A tool that makes no element only clears the selection.
                if (d == null)
                    return Select(s, null);
                // The new element joins the canvas, becomes selected and is the _drawing that
                // following mouse moves shape.
                _canvas.Children.Add((UIElement)d);
                s = Select(s, _drawing = d);
                d.OperationStarted();
                return s;
            });
        }

        /// <summary>
        /// Shape and Highlight share ShapeElement, which is given the tool; the text elements take
        /// the whole state.
        /// </summary>
        static IDrawObject Create(AnnotationState s, Point p)
        {
            switch (s.ToolMode)
            {
                case ToolMode.Arrow: return new ArrowElement(s.Color, p);
                case ToolMode.Shape:
                case ToolMode.Highlight: return Place(new ShapeElement(s.ToolMode, s.Color), p);
                case ToolMode.Callout: return Place(new TextBlockElement(s), p);
                case ToolMode.StrokedText: return Place(new StrokedTextElement(s), p);
                default: return null;
            }
        }

        /// <summary>
        /// The element starts with its top-left corner at the press point and zero size;
        /// OnMouseMove grows it.
        /// </summary>
        static IDrawObject Place(FrameworkElement element, Point p)
        {
            Canvas.SetLeft(element, p.X);
            Canvas.SetTop(element, p.Y);
            element.Width = element.Height = 0;
            return (IDrawObject)element;
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            var p = e.GetPosition(_canvas);
            if (_drawing is ArrowElement arrow)
                arrow.Head = p;
            else if (_drawing is FrameworkElement box)
            {
                // The box spans press point and mouse in any direction: start (100,100) and mouse
                // (40,130) give left 40, top 100, width 60, height 30.
                Canvas.SetLeft(box, Math.Min(p.X, _start.X));
                Canvas.SetTop(box, Math.Min(p.Y, _start.Y));
                box.Width = Math.Abs(p.X - _start.X);
                box.Height = Math.Abs(p.Y - _start.Y);
            }
            else if (_moving != null)
            {
                // Moves by the step since the last event only, then records the new point.
                _moving.Translate(new Point(p.X - _last.X, p.Y - _last.Y));
                _last = p;
            }
        }

        /// <summary>
        /// Ends a draw: an object big enough to keep goes on the history (undo hides it) and raises
        /// ObjectCreated; a smaller one is dropped. Ends a move with an undoable step. Runs when the
        /// press's capture ends (mouse-up or lost), as an update, so after the one the press queued.
        /// </summary>
        void OnDragEnded(object sender, MouseEventArgs e)
        {
            // LostMouseCapture bubbles, so captures ending on children such as grip thumbs are
            // ignored; only the canvas's own capture ends a press.
            if (e.OriginalSource != _canvas)
                return;
            Update(s =>
            {
                // The fields are read inside the update, after the press's update has set them.
                IDrawObject drawn = _drawing, moved = _moving;
                // A click on an annotation without moving leaves the offset at zero, so no move
                // step is pushed.
                var offset = _last - _start;
                _drawing = _moving = null;
                // OperationEnded returns false for an object that should not be kept, as
                // ArrowElement and ShapeElement do at 10 units or less; it is removed and leaves
                // no history.
                if (drawn != null && !drawn.OperationEnded())
                {
                    s = Select(s, null);
                    _canvas.Children.Remove((UIElement)drawn);
                }
                else if (drawn != null)
                {
                    // Raised on the drawn element so it bubbles to this control, reaching
                    // OnObjectCreated and ObjectCreated handlers.
                    DrawEvents.raiseEvent((UIElement)drawn, DrawObjectEvent.ObjectCreatedEvent, new ObjectCreatedEventArgs(drawn.Tool.Value));
                    // Undoing a draw hides the object and redoing shows it again.
                    s = Push(s, new DrawOperation(Hide(drawn), Show(drawn)));
                }
                else if (moved != null && offset.Length > 0)
                    s = Push(s, new DrawOperation(Move(moved, -offset), Move(moved, offset)));
                return s;
            });
        }
    }
}
