using System;
using ImageAnnotation.Adorners;
using ImageAnnotation.Helpers;
using AnnotationControls;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Elements
{
    public partial class TextBlockElement
    {
        /// <summary>
        /// A callout in the state's callout font and text colour on a box of the paint colour; it
        /// starts in edit mode, and its text is committed (undoably) when the text box loses focus.
        /// </summary>
        public TextBlockElement(AnnotationState state)
        {
            _controls = new TextControls
            {
                TextFontFamily = state.CalloutFontFamily,
                TextFontSize = state.CalloutFontSize,
                TextColor = state.SecondaryColor,
                IsEditMode = true,
            };
            setPaintColor(state.Color);
            Child = _controls;
            _committedText = _controls.Text;
            _adorner = new Lazy<ResizeAdorner>(() => ElementHelper.adorn(this, new ResizeAdorner(this, this, 20)));
            _controls.TextBox.LostKeyboardFocus += (s, e) => commitTextChanges();
        }

        internal FSharpFunc<AnnotationState, AnnotationState> restoreText(string text) =>
            FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { _controls.Text = text; _committedText = text; return s; });
    }
}
