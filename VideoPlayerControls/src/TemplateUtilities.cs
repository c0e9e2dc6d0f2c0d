/*
 * Defines two attached brush properties, HoverBrush and PressedBrush, with static get and set
 * accessors so templates can attach them to any DependencyObject. Each default is a single
 * SolidColorBrush in the property metadata, shared by every object without its own value.
 */
using System.Windows;
using System.Windows.Media;
using WPFCommonControls.ExtensionMethods;

namespace VideoPlayerControls
{
	/// <summary>
	///    Contains static template utilities.
	/// </summary>
	class TemplateUtilities
	{
		public static readonly DependencyProperty HoverBrushProperty =
          DependencyProperty.RegisterAttached("HoverBrush", typeof(Brush), typeof(TemplateUtilities), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x26, 0xDA, 0xE1, 0xE5))));

		public static Brush GetHoverBrush(DependencyObject obj)
		{
			// Reads the value through the As<Brush>() extension from WPFCommonControls rather than
			// a direct cast.
			return obj.GetValue(HoverBrushProperty).As<Brush>();
		}

		public static void SetHoverBrush(DependencyObject obj, Brush value)
		{
			obj.SetValue(HoverBrushProperty, value);
		}

		public static readonly DependencyProperty PressedBrushProperty =
			DependencyProperty.RegisterAttached("PressedBrush", typeof(Brush), typeof(TemplateUtilities), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x4C, 0xDA, 0xE1, 0xE5))));

		public static Brush GetPressedBrush(DependencyObject obj)
		{
			return obj.GetValue(PressedBrushProperty).As<Brush>();
		}

		public static void SetPressedBrush(DependencyObject obj, Brush value)
		{
			obj.SetValue(PressedBrushProperty, value);
		}

	}
}
