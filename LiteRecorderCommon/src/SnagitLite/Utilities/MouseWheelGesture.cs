using System.Windows.Input;

namespace SnagitLite.Utilities
{
    /// <summary>
    /// Implementation of https://stackoverflow.com/questions/30762051/mousegesture-mousewheel-with-default-inputgesture-help-required-to-make-c
    /// to allow binding mouse scroll wheel combos with an input gesture
    /// </summary>
    public class MouseWheelGesture : MouseGesture
    {
        /// <summary>
        /// Delta above zero counts as Up and below zero as Down. A zero delta matches neither.
        /// </summary>
        private enum Direction { Up, Down };

        private Direction _direction;

        /// <summary>
        /// The base gesture is WheelClick with the modifiers, so base.Matches filters on action and
        /// keys before the direction is checked.
        /// </summary>
        private MouseWheelGesture(ModifierKeys mods, Direction direction)
            : base(MouseAction.WheelClick, mods)
        {
            _direction = direction;
        }

        /// <summary>
        /// is fired whenever Ctrl is pressed and the mouse wheel is scrolled upwards
        /// </summary>
        public static MouseGesture CtrlUp => new MouseWheelGesture(ModifierKeys.Control, Direction.Up);

        /// <summary>
        /// Is fired when Ctrl is pressed and the mouse wheel is scrolled downwards
        /// </summary>
        public static MouseGesture CtrlDown => new MouseWheelGesture(ModifierKeys.Control, Direction.Down);

        /// <summary>
        /// Returns true if the given element matches the given input
        /// </summary>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            // Requires the gesture's modifiers, for example Ctrl for CtrlUp.
            if (!base.Matches(targetElement, inputEventArgs))
            {
                return false;
            }

            var mouseargs = inputEventArgs as MouseWheelEventArgs;
            if (mouseargs == null)
            {
                return false;
            }

            if (_direction == Direction.Up && mouseargs.Delta > 0)
            {
                // Marked handled so the same scroll is not also processed by the element, for
                // example as normal scrolling.
                mouseargs.Handled = true;
                return true;
            }

            if (_direction == Direction.Down && mouseargs.Delta < 0)
            {
                mouseargs.Handled = true;
                return true;
            }

            return false;
        }
    }
}
