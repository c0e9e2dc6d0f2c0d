/*
 * Bundles the operations of an annotation surface as F# function values and its notifications as
 * F# events, so callers can drive the surface through one object. The constructor sets each member
 * once, and every property is get-only. Apart from copying arguments and formatting itself as a
 * string, the class has no logic of its own. SetBackground and ResizeCanvas are curried, so
 * callers apply their two arguments one after the other.
 */
using ImageAnnotation.Elements;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;

namespace ImageAnnotation
{
    /// <summary>
    /// The class is marked serializable, but its members are closures and events, so whether an
    /// instance serializes depends on the objects passed in.
    /// </summary>
    [Serializable()]
    public sealed class AnnotationController
    {
        /// <summary>
        /// These take F# unit, which .NET callers pass as null, for example CanDelete.Invoke(null),
        /// to ask whether an action is available before invoking it.
        /// </summary>
        public FSharpFunc<Unit, Unit> Delete { get; }
        public FSharpFunc<Unit, Boolean> CanDelete { get; }
        public FSharpFunc<Unit, Unit> Undo { get; }
        public FSharpFunc<Unit, Boolean> CanUndo { get; }
        public FSharpFunc<Unit, Unit> Redo { get; }
        public FSharpFunc<Unit, Boolean> CanRedo { get; }

        /// <summary>
        /// The controller keeps no copy of the chosen tool, colour, font size or font family, so
        /// the current values live only behind these functions.
        /// </summary>
        public FSharpFunc<ToolMode, Unit> ChangeTool { get; }
        public FSharpFunc<Color, Unit> ChangeColor { get; }
        public FSharpFunc<Color, Unit> ChangeSecondaryColor { get; }
        public FSharpFunc<Double, Unit> ChangeFontSize { get; }
        public FSharpFunc<FontFamily, Unit> ChangeFontFamily { get; }

        /// <summary>
        /// This is curried: Invoke with the image returns a function, which then takes the Double.
        /// </summary>
        public FSharpFunc<ImageSource, FSharpFunc<Double, Unit>> SetBackground { get; }
        /// <summary>
        /// Returns whatever BitmapSource the supplied closure produces when it is invoked with
        /// unit.
        /// </summary>
        public FSharpFunc<Unit, BitmapSource> Render { get; }
        public FSharpFunc<Unit, Unit> ClearSelection { get; }
        /// <summary>
        /// Also curried: apply the first double, then apply the second double to the function that
        /// is returned.
        /// </summary>
        public FSharpFunc<double, FSharpFunc<double, Unit>> ResizeCanvas { get; }

        /// <summary>
        /// Takes a callback, and the supplied function decides when that callback is invoked and
        /// with which AnnotationState.
        /// </summary>
        public FSharpFunc<FSharpFunc<AnnotationState, Unit>, Unit> Check { get; }

        /// <summary>
        /// F# IEvent also implements IObservable, so listeners can attach delegate handlers or
        /// subscribe as observers.
        /// </summary>
        public IEvent<AnnotationCanvasSelectionChangedEventHandler, AnnotationCanvasSelectionChangedEventArgs> SelectionChanged { get; }
        public IEvent<SelectSecondaryColorEventHandler, SelectSecondaryColorEventArgs> SecondaryColorChanged { get; }
        public IEvent<SelectCalloutFontSizeEventHandler, SelectCalloutFontSizeEventArgs> CalloutFontSizeChanged { get; }
        public IEvent<SelectCalloutFontFamilyEventHandler, SelectCalloutFontFamilyEventArgs> CalloutFontFamilyChanged { get; }

        /// <summary>
        /// Stores every argument as given, without null checks, so a null argument shows up only
        /// when that member is later used.
        /// </summary>
        public AnnotationController(FSharpFunc<Unit, Unit> delete, FSharpFunc<Unit, bool> canDelete, FSharpFunc<Unit, Unit> undo, FSharpFunc<Unit, bool> canUndo, FSharpFunc<Unit, Unit> redo, FSharpFunc<Unit, bool> canRedo, FSharpFunc<ToolMode, Unit> changeTool, FSharpFunc<Color, Unit> changeColor, FSharpFunc<Color, Unit> changeSecondaryColor, FSharpFunc<double, Unit> changeFontSize, FSharpFunc<FontFamily, Unit> changeFontFamily, FSharpFunc<ImageSource, FSharpFunc<double, Unit>> setBackground, FSharpFunc<Unit, BitmapSource> render, FSharpFunc<Unit, Unit> clearSelection, FSharpFunc<double, FSharpFunc<double, Unit>> resizeCanvas, FSharpFunc<FSharpFunc<AnnotationState, Unit>, Unit> check, IEvent<AnnotationCanvasSelectionChangedEventHandler, AnnotationCanvasSelectionChangedEventArgs> selectionChanged, IEvent<SelectSecondaryColorEventHandler, SelectSecondaryColorEventArgs> secondaryColorChanged, IEvent<SelectCalloutFontSizeEventHandler, SelectCalloutFontSizeEventArgs> calloutFontSizeChanged, IEvent<SelectCalloutFontFamilyEventHandler, SelectCalloutFontFamilyEventArgs> calloutFontFamilyChanged)
        { Delete = delete; CanDelete = canDelete; Undo = undo; CanUndo = canUndo; Redo = redo; CanRedo = canRedo; ChangeTool = changeTool; ChangeColor = changeColor; ChangeSecondaryColor = changeSecondaryColor; ChangeFontSize = changeFontSize; ChangeFontFamily = changeFontFamily; SetBackground = setBackground; Render = render; ClearSelection = clearSelection; ResizeCanvas = resizeCanvas; Check = check; SelectionChanged = selectionChanged; SecondaryColorChanged = secondaryColorChanged; CalloutFontSizeChanged = calloutFontSizeChanged; CalloutFontFamilyChanged = calloutFontFamilyChanged; }
        /// <summary>
        /// Formats the instance with the F# %+A structured format, which prints members by name.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<AnnotationController, String>, Unit, String, String, AnnotationController>("%+A")).Invoke(this);
    }
}
