using System;
using System.Windows.Media;
using ImageAnnotation.Adorners;
using ImageAnnotation.Helpers;
using AnnotationControls;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Elements
{
    public partial class StrokedTextElement
    {
        /// <summary>
        /// Outlined text in the state's paint colour. The input box shows until text is entered;
        /// leaving it renders the text (undoably), and a double click brings the box back.
        /// </summary>
        public StrokedTextElement(AnnotationState state)
        {
            _control = new StrokedText();
            Child = _control;
            _currentText = "";
            _control.TextBorderPath.Stroke = new SolidColorBrush(state.Color);
            _dragAdorner = new Lazy<ResizeAdorner>(() => ElementHelper.adorn(this, new ResizeAdorner(this, this, 20)));
            setInputActive(true);
            _control.InputTextBox.LostKeyboardFocus += (s, e) =>
            {
                onTextChanged(_control.InputTextBox.Text);
                setInputActive(_currentText.Length == 0);
            };
            MouseLeftButtonDown += (s, e) =>
            {
                if (e.ClickCount != 2) return;
                setInputActive(true);
                _control.InputTextBox.Focus();
                e.Handled = true;
            };
        }

        /// <summary>Builds the undo/redo step that puts a given text back.</summary>
        internal Func<string, FSharpFunc<T, T>> fromString<T>() => text => FuncConvert.FromFunc<T, T>(s =>
        {
            updateRenderedText(text);
            _currentText = text;
            _control.InputTextBox.Text = text;
            setInputActive(text.Length == 0);
            return s;
        });
    }
}
