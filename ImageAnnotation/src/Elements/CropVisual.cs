/*
 * Provides a crop marker as a Border that takes part in the drawing-object protocol but opts out
 * of most of it. Its selection and operation hooks do nothing, it reports a transparent paint
 * colour and ignores writes to it, and it is not an annotation. Through the interface it changes
 * only its visibility, position and stored secondary colour, and it always reports the Crop tool.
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
    public class CropVisual : Border, IDrawObject
    {
        internal Color secondaryColor;

        bool IDrawObject.IsVisible
        {
            get => Visibility == Visibility.Visible;
            // Deselection runs before collapsing; Collapsed also removes the element from layout,
            // whereas Hidden would keep its space.
            set { if (value) Visibility = Visibility.Visible; else { (this as IDrawObject).OnDeselected(); Visibility = Visibility.Collapsed; } }
        }
        void IDrawObject.OnDeselected() { }
        void IDrawObject.OnSelected() { }
        /// <summary>
        /// Reports false when an operation ends and has no other effect.
        /// </summary>
        bool IDrawObject.OperationEnded() => false;
        void IDrawObject.OperationStarted() { }
        /// <summary>
        /// Moves the element by adding the offset to the Canvas Left and Top attached properties;
        /// if these were never set, GetLeft returns NaN and the position stays NaN.
        /// </summary>
        void IDrawObject.Translate(Point offset) { Canvas.SetLeft(this, Canvas.GetLeft(this) + offset.X); Canvas.SetTop(this, Canvas.GetTop(this) + offset.Y); }
        Color IDrawObject.PaintColor
        {
            get => Colors.Transparent;
            set { }
        }

        FSharpOption<ToolMode> IDrawObject.Tool => FSharpOption<ToolMode>.Some(ToolMode.Crop);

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
