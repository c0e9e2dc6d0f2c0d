using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VideoPlayerControls
{
	/// <summary>
	/// A slider whose thumb starts dragging when the mouse enters it with the left button pressed
	/// </summary>
	public class ClickAndDragSlider : Slider
	{
		private Thumb _thumb;

		/// <summary>
		/// Moves the handler to the new thumb so an old template's thumb does not keep calling in.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if(_thumb != null)
			{
				_thumb.MouseEnter -= thumb_MouseEnter;
			}

			var track = GetTemplateChild("PART_Track") as Track;

			// Throws if the template has no PART_Track of type Track.
			_thumb = track.Thumb;

			if (_thumb != null)
			{
				_thumb.MouseEnter += thumb_MouseEnter;
			}
		}

		/// <summary>
		/// A fake left-button press on the thumb starts its drag, so a slide that began off the
		/// thumb keeps going once it reaches it.
		/// </summary>
		private void thumb_MouseEnter(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
				args.RoutedEvent = MouseLeftButtonDownEvent;
				(sender as Thumb).RaiseEvent(args);
			}
		}
	}
}
