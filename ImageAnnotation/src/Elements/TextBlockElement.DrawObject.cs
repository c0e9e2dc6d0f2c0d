/*
 * Implements the drawing-object contract for an editable callout text box, with the paint color as
 * the box background and the secondary color as the text color. Selecting makes the text box
 * focusable and hit-testable, raises it to the top of the z-order and shows the resize adorner;
 * deselecting reverses all of this and leaves edit mode. OperationStarted and OperationEnded must
 * bracket each move or resize: the first pins the height and suspends edit mode, the second
 * restores the saved edit mode and refocuses the text box. Background color changes and committed
 * text edits are both passed on as undoable operations.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using AnnotationControls;
using ImageAnnotation;
using System.Runtime.CompilerServices;
using ImageAnnotation.Adorners;
using ImageAnnotation.Helpers;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Elements
{
    [Serializable]
    public partial class TextBlockElement : Border, IDrawObject
    {
        internal TextControls _controls;
        internal Lazy<ResizeAdorner> _adorner;
        internal string _committedText;
        internal bool _isEditMode;

        public FontFamily TextFontFamily
        {
            get => _controls.TextFontFamily;
            set => _controls.TextFontFamily = value;
        }

        public double TextFontSize
        {
            get => _controls.TextFontSize;
            set => _controls.TextFontSize = value;
        }

        #region IDrawObject

        void IDrawObject.OperationStarted()
        {
            // Pins Height to the current rendered height and clears MinHeight so the operation
            // works from a fixed size with no lower limit.
            Height = ActualHeight;
            MinHeight = 0;
            // Saved so OperationEnded can restore it; calling OperationEnded without a prior start
            // restores a stale value.
            _isEditMode = _controls.IsEditMode;
            _controls.IsEditMode = false;
        }

        bool IDrawObject.OperationEnded()
        {
            _controls.IsEditMode = _isEditMode;
            _controls.TextBox.Focus();
            // The inner controls' size is checked, not the border's; each side must exceed 10.
            return _controls.ActualWidth > 10 && _controls.ActualHeight > 10;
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
                    ((IDrawObject) this).OnDeselected();
                    Visibility = Visibility.Hidden;
                    DrawEvents.raiseEvent(this, DrawObjectEvent.AnnotationCountChangedEvent, new RoutedEventArgs());
                }
            }
        }

        void IDrawObject.OnDeselected()
        {
            // Resets the z-index that OnSelected raised to int.MaxValue.
            Panel.SetZIndex(this, 0);
            _controls.TextBox.Focusable = false;
            _controls.TextBox.IsHitTestVisible = false;
            _controls.IsEditMode = false;
            _adorner.Value.Visibility = Visibility.Hidden;
        }

        void IDrawObject.OnSelected()
        {
            _controls.TextBox.Focusable = true;
            _controls.TextBox.IsHitTestVisible = true;
            _adorner.Value.Visibility = Visibility.Visible;
            Panel.SetZIndex(this, int.MaxValue);
            // Reports the current text color so the secondary color selection can follow the
            // selected callout.
            DrawEvents.raiseSelectSecondaryColor(this, _controls.TextColor);
        }

        Color IDrawObject.PaintColor
        {
            // The cast assumes a SolidColorBrush background, which setPaintColor always assigns.
            get => ((SolidColorBrush)_controls.TextBackground).Color;
            set
            {
                // The old color is read before the update so both old and new values reach the
                // undo helper.
                var oldColor = ((IDrawObject) this).PaintColor;
                // setPaintColor is wrapped as an F# function; the helper returned is then applied
                // in curried form, old color first, then new.
                var update = ElementHelper.updateWithUndo<Color>(this, FuncConvert.ToFSharpFunc(new Action<Color>(setPaintColor)));
                update.Invoke(oldColor).Invoke(value);
            }
        }

        Color IDrawObject.SecondaryColor
        {
            get => _controls.TextColor;
            set => _controls.TextColor = value;
        }

        void IDrawObject.Translate(Point offset)
        {
            Canvas.SetLeft(this, Canvas.GetLeft(this) + offset.X);
            Canvas.SetTop(this, Canvas.GetTop(this) + offset.Y);
        }

        FSharpOption<ToolMode> IDrawObject.Tool => FSharpOption<ToolMode>.Some(ToolMode.Callout);

        bool IDrawObject.IsAnnotation => true;

        #endregion

        internal void commitTextChanges()
        {
            // Text equal to the last committed text returns early, so no operation is raised.
            if (string.Equals(_committedText, _controls.Text))
                return;
            var oldText = _committedText;
            var newText = _controls.Text;
            _controls.Text = newText;
            _committedText = newText;
            // The operation pairs the restoreText results for the old and new text; _committedText
            // is updated first so the next commit compares against this text.
            var newOperation = new DrawOperation(restoreText(oldText), restoreText(newText));
            DrawEvents.raiseOperationCompleted(this, newOperation);
        }

        internal void setPaintColor(Color c)
        {
            _controls.TextBackground = new SolidColorBrush(c);
        }
    }
}
