using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.FSharp.Core;

namespace ImageAnnotation
{
    /// <summary>
    /// The tool the canvas draws with. Crop belongs to the crop frame, which the canvas does not
    /// create.
    /// </summary>
    public enum ToolMode
    {
        Arrow,
        Shape,
        Highlight,
        Callout,
        StrokedText,
        Crop,
    }

    /// <summary>
    /// An object on the annotation canvas: it can be shown or hidden (undo keeps hidden objects on
    /// the canvas), selected, moved and recoloured.
    /// </summary>
    public interface IDrawObject
    {
        bool IsVisible { get; set; }
        void OnSelected();
        void OnDeselected();
        void OperationStarted();
        /// <summary>True when the object, as drawn, is big enough to keep.</summary>
        bool OperationEnded();
        void Translate(Point offset);
        Color PaintColor { get; set; }
        Color SecondaryColor { get; set; }
        FSharpOption<ToolMode> Tool { get; }
        /// <summary>False for frames (crop, canvas resize) that are not part of the picture.</summary>
        bool IsAnnotation { get; }
    }

    public class OperationCompletedEventArgs : RoutedEventArgs
    {
        public OperationCompletedEventArgs(DrawOperation operation) { Operation = operation; }
        public DrawOperation Operation { get; }
    }

    public class ObjectCreatedEventArgs : RoutedEventArgs
    {
        public ObjectCreatedEventArgs(ToolMode tool) { Tool = tool; }
        public ToolMode Tool { get; }
    }

    public class ApplyCropEventArgs : RoutedEventArgs
    {
        public ApplyCropEventArgs(Rect rect) { Rect = rect; }
        public Rect Rect { get; }
    }

    public class SelectSecondaryColorEventArgs : RoutedEventArgs
    {
        public SelectSecondaryColorEventArgs(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class SelectCalloutFontSizeEventArgs : RoutedEventArgs
    {
        public SelectCalloutFontSizeEventArgs(double fontSize) { FontSize = fontSize; }
        public double FontSize { get; }
    }

    public class SelectCalloutFontFamilyEventArgs : RoutedEventArgs
    {
        public SelectCalloutFontFamilyEventArgs(FontFamily fontFamily) { FontFamily = fontFamily; }
        public FontFamily FontFamily { get; }
    }

    public class AnnotationCanvasSelectionChangedEventArgs : EventArgs
    {
        public AnnotationCanvasSelectionChangedEventArgs(FSharpOption<IDrawObject> selected) { Selected = selected; }
        public FSharpOption<IDrawObject> Selected { get; }
    }

    public delegate void AnnotationCanvasSelectionChangedEventHandler(object sender, AnnotationCanvasSelectionChangedEventArgs e);
    public delegate void SelectSecondaryColorEventHandler(object sender, SelectSecondaryColorEventArgs e);
    public delegate void SelectCalloutFontSizeEventHandler(object sender, SelectCalloutFontSizeEventArgs e);
    public delegate void SelectCalloutFontFamilyEventHandler(object sender, SelectCalloutFontFamilyEventArgs e);
}
