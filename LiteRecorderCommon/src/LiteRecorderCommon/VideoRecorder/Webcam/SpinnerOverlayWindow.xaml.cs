/*
 * Shows a spinner over a rectangle given in points: the window is shown, moved to the pixel
 * bounds, then sized by the ratio of the system DPI scale to its own device scale.
 */
using System.Windows;

using MonitorAware.Models;

using TechSmith.Win32.ScaleUI;

using WPFCommonControls.ExtensionMethods;

namespace LiteRecorderCommon.VideoRecorder.Webcam
{
	public partial class SpinnerOverlayWindow : ISpinnerOverlay
	{
		public SpinnerOverlayWindow()
		{
			InitializeComponent();
		}

		public void Show(Rect position)
		{
			Show();
			var dpiAwarePosition = PointToPixelTransform.TransformBounds(position);

			this.MoveWindow(dpiAwarePosition.Left, dpiAwarePosition.Top, dpiAwarePosition.Width, dpiAwarePosition.Height);

			// Without a presentation source the scale falls back to 1. Example: system DPI 144
			// gives 1.5, and over a window scale of 1.0 a position 200 wide becomes a Width of
			// 300.
			var scaleFactor = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformToDevice.M11 ?? 1;
			var dpiSource = MonitorAware.Models.DpiChecker.GetSystemDpi().X / 96.0;
			var dpiScale = dpiSource / scaleFactor;

			Width = position.Width * dpiScale;
			Height = position.Height * dpiScale;
		}

		Window ISpinnerOverlay.Owner
		{
			get => Owner;
			set => Owner = value;
		}

		void ISpinnerOverlay.Close() => Close();
	}
}
