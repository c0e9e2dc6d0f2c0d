/*
 * Registers seven routed events owned by DrawObjectEvent and exposes each through a read-only
 * static property. All seven use the plain EventHandler signature and bubble, so a handler on a
 * container hears the event when any descendant raises it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ImageAnnotation
{
    [Serializable]
    public class DrawObjectEvent : DependencyObject
    {
        /// <summary>
        /// Registration runs once, during type initialization. EventManager rejects a second
        /// registration of the same name for the same owner, so these names must stay unique within
        /// the class.
        /// </summary>
        internal static RoutedEvent _operationCompleted = EventManager.RegisterRoutedEvent(
            "OperationCompleted", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));
        internal static RoutedEvent _selectCalloutFontFamily = EventManager.RegisterRoutedEvent(
            "SelectCalloutFontFamily", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));
        internal static RoutedEvent _selectCalloutFontSize = EventManager.RegisterRoutedEvent(
            "SelectCalloutFontSize", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));
        internal static RoutedEvent _selectSecondaryColor = EventManager.RegisterRoutedEvent(
            "SelectSecondaryColor", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));
        internal static RoutedEvent _applyCrop = EventManager.RegisterRoutedEvent(
            "ApplyCrop", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));
        internal static RoutedEvent _objectCreated = EventManager.RegisterRoutedEvent(
            "ObjectCreated", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));
        internal static RoutedEvent _annotationCountChanged = EventManager.RegisterRoutedEvent(
            "AnnotationCountChanged", RoutingStrategy.Bubble, typeof(EventHandler), typeof(DrawObjectEvent));

        /// <summary>
        /// The getters return the registered instances, so callers can use them with AddHandler and
        /// RaiseEvent without touching the internal fields.
        /// </summary>
        public static RoutedEvent OperationCompletedEvent { get { return _operationCompleted; } }
        public static RoutedEvent SelectCalloutFontFamilyEvent { get { return _selectCalloutFontFamily; } }
        public static RoutedEvent SelectCalloutFontSizeEvent { get { return _selectCalloutFontSize; } }
        public static RoutedEvent SelectSecondaryColorEvent { get { return _selectSecondaryColor; } }
        public static RoutedEvent ApplyCropEvent { get { return _applyCrop; } }
        public static RoutedEvent ObjectCreatedEvent { get { return _objectCreated; } }
        public static RoutedEvent AnnotationCountChangedEvent { get { return _annotationCountChanged; } }
    }
}
