/*
 * Defines the immutable editor state and the undo/redo step type built on it. AnnotationState
 * bundles the canvas, scale, colors, callout font, active tool, optional selection and resizer,
 * and two lists of DrawOperation. Every property is get-only and set once by the constructor, so a
 * change means building a new instance. A DrawOperation holds two functions that each map one
 * AnnotationState to another: one reverses a step and one reapplies it. Both types print
 * themselves with F# structured %+A formatting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace ImageAnnotation
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AnnotationState
    {
        /// <summary>
        /// Arguments are stored as given with no checks, so a null canvas, font or list passes
        /// straight through.
        /// </summary>
        public AnnotationState(Canvas canvas, double scale, bool enableResize, FSharpOption<FrameworkElement> resizer,
            Color color, Color secondaryColor, FontFamily calloutFontFamily, double calloutFontSize,
            ToolMode toolMode, FSharpOption<IDrawObject> selectedObject,
            FSharpList<DrawOperation> undo, FSharpList<DrawOperation> redo)
        {
            Canvas = canvas;
            Scale = scale;
            EnableResize = enableResize;
            Resizer = resizer;
            Color = color;
            SecondaryColor = secondaryColor;
            CalloutFontFamily = calloutFontFamily;
            CalloutFontSize = calloutFontSize;
            ToolMode = toolMode;
            SelectedObject = selectedObject;
            Undo = undo;
            Redo = redo;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Canvas Canvas { get; }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double Scale { get; }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool EnableResize { get; }

        /// <summary>
        /// None means there is no resizer element.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<FrameworkElement> Resizer { get; }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public Color Color { get; }

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public Color SecondaryColor { get; }

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public FontFamily CalloutFontFamily { get; }

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public double CalloutFontSize { get; }

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public ToolMode ToolMode { get; }

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public FSharpOption<IDrawObject> SelectedObject { get; }

        /// <summary>
        /// These are immutable F# lists, so adding a step builds a new list that shares its tail
        /// with the old one.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public FSharpList<DrawOperation> Undo { get; }

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public FSharpList<DrawOperation> Redo { get; }

        public override string ToString()
        {
            // %+A prints every field by name, nested values such as the canvas and options
            // included.
            return ExtraTopLevelOperators.PrintFormatToString(
                new PrintfFormat<FSharpFunc<AnnotationState, string>, Unit, string, string, AnnotationState>("%+A"))
                .Invoke(this);
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DrawOperation
    {
        /// <summary>
        /// Each function takes a whole AnnotationState and returns one, which fits the get-only
        /// state record.
        /// </summary>
        public DrawOperation(FSharpFunc<AnnotationState, AnnotationState> undo, FSharpFunc<AnnotationState, AnnotationState> redo)
        {
            Undo = undo;
            Redo = redo;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<AnnotationState, AnnotationState> Undo { get; }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<AnnotationState, AnnotationState> Redo { get; }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(
                new PrintfFormat<FSharpFunc<DrawOperation, string>, Unit, string, string, DrawOperation>("%+A"))
                .Invoke(this);
        }
    }
}
