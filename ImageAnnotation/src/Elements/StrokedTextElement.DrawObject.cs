/*
 * Implements the drawing-object contract for a stroked text annotation whose glyphs are drawn as
 * geometry in a fill path and an outline path. Selection shows or hides a lazily created resize
 * adorner, dragging shifts the element's canvas position, and the paint color is the outline
 * path's stroke. Text edits go through onTextChanged, which rebuilds the geometry and raises a
 * completed operation holding states built from the old and new text. setInputActive switches
 * between the rendered text and the input box.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ImageAnnotation.Adorners;
using ImageAnnotation.Helpers;
using AnnotationControls;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Elements
{
    [Serializable]
    public partial class StrokedTextElement : Border, IDrawObject
    {
        internal StrokedText _control;
        internal Lazy<ResizeAdorner> _dragAdorner;
        internal string _currentText;

        #region IDrawObject

        bool IDrawObject.IsVisible
        {
            get => Visibility == Visibility.Visible;
            set
            {
                if (value)
                    Visibility = Visibility.Visible;
                else
                {
                    ((IDrawObject) this).OnDeselected();
                    // Deselecting first hides the adorner along with the element; Hidden still
                    // keeps the element's layout space.
                    Visibility = Visibility.Hidden;
                    DrawEvents.raiseEvent(this, DrawObjectEvent.AnnotationCountChangedEvent, new RoutedEventArgs());
                }
            }
        }

        void IDrawObject.OnDeselected()
        {
            _dragAdorner.Value.Visibility = Visibility.Hidden;
        }

        void IDrawObject.OnSelected()
        {
            _dragAdorner.Value.Visibility = Visibility.Visible;
        }

        bool IDrawObject.OperationEnded()
        {
            // Both sides must exceed 10 or the operation reports failure, e.g. 8 by 40 returns
            // false.
            return ActualHeight > 10 && ActualWidth > 10;
        }

        void IDrawObject.OperationStarted() { }

        void IDrawObject.Translate(Point offset)
        {
            Canvas.SetLeft(this, Canvas.GetLeft(this) + offset.X);
            Canvas.SetTop(this, Canvas.GetTop(this) + offset.Y);
        }

        Color IDrawObject.PaintColor
        {
            // The cast assumes a SolidColorBrush stroke, which the setter always assigns.
            get => ((SolidColorBrush)_control.TextBorderPath.Stroke).Color;
            set => _control.TextBorderPath.Stroke = new SolidColorBrush(value);
        }

        FSharpOption<ToolMode> IDrawObject.Tool => FSharpOption<ToolMode>.Some(ToolMode.StrokedText);

        bool IDrawObject.IsAnnotation => true;

        /// <summary>
        /// Stored only; nothing here applies it to a visual.
        /// </summary>
        Color IDrawObject.SecondaryColor { get; set; }

        #endregion
        
        /// <summary>
        /// False maps to Collapsed, which gives up layout space, unlike the Hidden used for the
        /// whole element.
        /// </summary>
        internal Visibility boolToVis(bool isVisible) => isVisible
            ? Visibility.Visible
            : Visibility.Collapsed;
                
        internal void setInputActive(bool active)
        {
            // Exactly one of the rendered text and the input box is visible at a time.
            _control.RenderedText.Visibility = boolToVis(!active);
            _control.InputTextBox.Visibility = boolToVis(active);
        }

        internal void updateRenderedText(string text)
        {
            var dpi = VisualTreeHelper.GetDpi(this);
            // Font and size are fixed; only the built geometry is used, so the brush has no
            // visible effect.
            var fText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, 
                                          new Typeface("Impact"), 16, 
                                          Brushes.Red, dpi.PixelsPerDip);
            var pg = new PathGeometry();
            pg.AddGeometry(fText.BuildGeometry(new Point()));
            // One geometry is shared by fill and border, so the outline always lines up with the
            // fill.
            _control.TextFillPath.Data   = pg;
            _control.TextBorderPath.Data = pg;
        }

        internal void onTextChanged(string newText)
        {
            var oldText = _currentText;
            // Unchanged text returns early, so no rendering and no operation event happen.
            if (string.Equals(newText, oldText))
                return;
            var buildNewOperation = fromString<AnnotationState>();
            updateRenderedText(newText);
            _currentText = newText;
            // oldText was captured before _currentText changed, so the operation holds both the
            // previous and the current text state.
            var newOperation = new DrawOperation(buildNewOperation(oldText), 
                                                 buildNewOperation(newText));
            this.RaiseEvent(new OperationCompletedEventArgs(newOperation) 
            { RoutedEvent = DrawObjectEvent.OperationCompletedEvent });
        }
    }
}
