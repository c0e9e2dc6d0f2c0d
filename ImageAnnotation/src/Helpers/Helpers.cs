using System;
using System.Windows;
using System.Windows.Documents;
using Microsoft.FSharp.Core;

namespace ImageAnnotation.Helpers
{
    public static class DrawEvents
    {
        public static void raiseEvent(UIElement element, RoutedEvent routedEvent, RoutedEventArgs args)
        {
            args.RoutedEvent = routedEvent;
            element.RaiseEvent(args);
        }

        public static void raiseSelectSecondaryColor(UIElement element, System.Windows.Media.Color color) =>
            raiseEvent(element, DrawObjectEvent.SelectSecondaryColorEvent, new SelectSecondaryColorEventArgs(color));

        /// <summary>The canvas puts the operation on its undo history.</summary>
        public static void raiseOperationCompleted(UIElement element, DrawOperation operation) =>
            raiseEvent(element, DrawObjectEvent.OperationCompletedEvent, new OperationCompletedEventArgs(operation));
    }

    public static class ElementHelper
    {
        /// <summary>
        /// Curried (old)(new): applies new with the setter and records an undo step that sets old back
        /// (redo sets new again).
        /// </summary>
        public static FSharpFunc<T, FSharpFunc<T, Unit>> updateWithUndo<T>(UIElement element, FSharpFunc<T, Unit> setter) =>
            FuncConvert.FromFunc<T, FSharpFunc<T, Unit>>(oldValue => FuncConvert.FromAction<T>(newValue =>
            {
                setter.Invoke(newValue);
                DrawEvents.raiseOperationCompleted(element, new DrawOperation(
                    FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { setter.Invoke(oldValue); return s; }),
                    FuncConvert.FromFunc<AnnotationState, AnnotationState>(s => { setter.Invoke(newValue); return s; })));
            }));

        /// <summary>Puts the adorner on the element's adorner layer, hidden until the element is selected.</summary>
        public static T adorn<T>(UIElement element, T adorner) where T : Adorner
        {
            adorner.Visibility = Visibility.Hidden;
            AdornerLayer.GetAdornerLayer(element).Add(adorner);
            return adorner;
        }
    }
}
