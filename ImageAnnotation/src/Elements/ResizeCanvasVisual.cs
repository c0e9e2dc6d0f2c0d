/*
 * Provides a canvas-resize frame as a Border in the drawing-object protocol. When an operation
 * starts it shows a SelectionAdorner that is created lazily on first use. When the operation ends
 * it hides the adorner again and raises ApplyCropEvent carrying its current canvas rectangle, so
 * an ancestor that handles the event receives the new bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

using ImageAnnotation.Adorners;
using Microsoft.FSharp.Core;
using ImageAnnotation.Elements;

namespace ImageAnnotation.Elements
{
    [Serializable()]
    public class ResizeCanvasVisual : Border, IDrawObject
    {
        /// <summary>
        /// This must be assigned before OperationStarted or OperationEnded runs, since both read
        /// its Value; the Lazy delays building the adorner until then.
        /// </summary>
        internal Lazy<SelectionAdorner> _rect;
        internal Color secondaryColor;

        bool IDrawObject.IsVisible
        {
            get => Visibility == Visibility.Visible;
            set { if (value) Visibility = Visibility.Visible; else { (this as IDrawObject).OnDeselected(); Visibility = Visibility.Collapsed; } }
        }
        void IDrawObject.OnDeselected() { }
        void IDrawObject.OnSelected() { }
        void IDrawObject.OperationStarted() { _rect.Value.Visibility = Visibility.Visible; }
        /// <summary>
        /// Hides the adorner, then raises the routed event with this element as Source and the
        /// rectangle from Utils.getCanvasRect, and returns false.
        /// </summary>
        bool IDrawObject.OperationEnded() { _rect.Value.Visibility = Visibility.Collapsed; RaiseEvent(new ApplyCropEventArgs(Utils.getCanvasRect(this)) { RoutedEvent = DrawObjectEvent.ApplyCropEvent, Source = this }); return false; }
        void IDrawObject.Translate(Point offset) { Canvas.SetLeft(this, Canvas.GetLeft(this) + offset.X); Canvas.SetTop(this, Canvas.GetTop(this) + offset.Y); }
        Color IDrawObject.PaintColor
        {
            get => Colors.Transparent;
            set { }
        }

        /// <summary>
        /// Returns null, which F# reads as None, so no tool mode is associated with this visual.
        /// </summary>
        FSharpOption<ToolMode> IDrawObject.Tool => null;

        bool IDrawObject.IsAnnotation => false;

        Color IDrawObject.SecondaryColor
        {
            get
            {
                return this.secondaryColor;
            }
            set
            {
                this.secondaryColor = value;
            }
        }

    }
}
