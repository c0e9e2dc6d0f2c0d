/*
 * The control's own DataContext becomes a new VolumeControlVm whenever VideoPlayback is assigned,
 * and null when it is cleared. The tooltip texts and the slider fill color are plain dependency
 * properties with no change callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoPlayerInterfaces;

namespace VideoPlayerControls
{
	public partial class VolumeControl : UserControl
	{
		public VolumeControl()
		{
			InitializeComponent();
		}

		#region SliderFillBrush

		/// <summary>
		/// Cache for SliderFillBrush, which is never reset once built.
		/// </summary>
		Brush _sliderFillBrush;

		private static readonly Color _defaultSliderFillColor = Color.FromArgb(0xFF, 0x3a, 0x5c, 0x40);
		/// <summary>
		/// Registering with nameof keeps the registration name in step if the property is renamed.
		/// </summary>
		public static readonly DependencyProperty SliderFillColorProperty = DependencyProperty.Register(nameof(SliderFillColor), typeof(Color), typeof(VolumeControl), new PropertyMetadata(_defaultSliderFillColor));

		public Color SliderFillColor
		{
			get => (Color)GetValue(SliderFillColorProperty);
			set => SetValue(SliderFillColorProperty, value);
		}

		/// <summary>
		/// Built from SliderFillColor on the first read and then cached, so a color set after that
		/// read isn't reflected. As a CLR property it raises no change notification.
		/// </summary>
		public Brush SliderFillBrush
		{
			get
			{
				if (_sliderFillBrush == null)
				{
					_sliderFillBrush = new SolidColorBrush(SliderFillColor);
				}

				return _sliderFillBrush;
			}
		}

		#endregion

		#region ToolTips

		public static readonly DependencyProperty MuteButtonToolTipProperty =
			DependencyProperty.Register("MuteButtonToolTip", typeof(string), typeof(VolumeControl), new PropertyMetadata(null));

		public static readonly DependencyProperty FullVolumeButtonToolTipProperty =
			DependencyProperty.Register("FullVolumeButtonToolTip", typeof(string), typeof(VolumeControl), new PropertyMetadata(null));

		public static readonly DependencyProperty VolumeSliderToolTipProperty =
			DependencyProperty.Register("VolumeSliderToolTip", typeof(string), typeof(VolumeControl), new PropertyMetadata(null));

		public string MuteButtonToolTip
		{
			get => (string)GetValue(MuteButtonToolTipProperty);
			set => SetValue(MuteButtonToolTipProperty, value);
		}

		public string FullVolumeButtonToolTip
		{
			get => (string)GetValue(FullVolumeButtonToolTipProperty);
			set => SetValue(FullVolumeButtonToolTipProperty, value);
		}

		public string VolumeSliderToolTip
		{
			get => (string)GetValue(VolumeSliderToolTipProperty);
			set => SetValue(VolumeSliderToolTipProperty, value);
		}

		#endregion

		#region VideoPlayback

		public static readonly DependencyProperty VideoPlaybackProperty =
			DependencyProperty.Register(
				"VideoPlayback",
				typeof(IVideoPlayback),
				typeof(VolumeControl),
				new PropertyMetadata(null, OnVideoPlaybackChanged));

		public IVideoPlayback VideoPlayback
		{
			get => (IVideoPlayback)GetValue(VideoPlaybackProperty);
			set => SetValue(VideoPlaybackProperty, value);
		}

		/// <summary>
		/// Replacing the playback also replaces the view model. The new one starts at full volume
		/// and pushes 1.0 to the playback, dropping any mute or level the previous view model held.
		/// Unlike PopupVolumeControl, this sets the control's own DataContext.
		/// </summary>
		static void OnVideoPlaybackChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var volumeControl = sender as VolumeControl;

			if (volumeControl != null)
			{
				volumeControl.DataContext =
						volumeControl.VideoPlayback != null ?
						new VolumeControlVm(volumeControl.VideoPlayback)
						: null;
			}
		}

		#endregion
	}
}
