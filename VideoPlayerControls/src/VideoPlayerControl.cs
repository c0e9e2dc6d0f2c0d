/*
 * Renders video through a native preview handle hosted in a separate window. On load, when a
 * Window ancestor exists, it places a StreamPreviewHwndHost inside a
 * FrameworkElementTrackingWindow and parents the host to that window's handle. When the host
 * reports its preview HWND, it initializes Playback on that handle and opens VideoFilePath. Size
 * changes are forwarded to Playback, and Playback's open, step and error events feed
 * VideoDuration, PlaybackPosition and VideoPlayerError. DestroyPreview tears down the window and
 * the host, after which the preview handlers return early.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using ObsaDex.Win32;
using VideoPlayerInterop;
using VideoPlayerInterfaces;
using WPFCommonControls;
using WPFCommonControls.ExtensionMethods;

namespace VideoPlayerControls
{
	public class VideoPlayerControl : Control
	{
		#region private members

		private FrameworkElementTrackingWindow _childWindow;
		private StreamPreviewHwndHost _previewHost;

		#endregion

		/// <summary>
		/// The property initializer assigns Playback before this body runs, so these subscriptions
		/// attach to the one instance the control keeps for its lifetime.
		/// </summary>
		public VideoPlayerControl()
		{
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
			_previewHost = new StreamPreviewHwndHost();

			Playback.OnError += IVideoPlayback_OnError;
			Playback.Opened += OnPlaybackOpen;
			Playback.Step += OnPlaybackStep;
		}

		#region circumvent limitations of user control

		public IVideoPlayback Playback { get; } = new VideoPlayback();

		public event EventHandler<VideoPlayerErrorEventArgs> VideoPlayerError;

		#endregion

		#region dependency properties

		public static readonly DependencyProperty VideoFilePathProperty =
			DependencyProperty.Register("VideoFilePath", typeof(string), typeof(VideoPlayerControl),
			new PropertyMetadata(string.Empty, OnVideoFilePathChanged));

		static void OnVideoFilePathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			(sender as VideoPlayerControl)?.OnFilePathChanged();
		}

		public string VideoFilePath
		{
			get => (string) GetValue(VideoFilePathProperty);
			set => SetValue(VideoFilePathProperty, value);
		}

		/// <summary>
		/// Read-only dependency properties can be read and bound from outside, but only this class
		/// and its subclasses can set them, through the private key.
		/// </summary>
		static readonly DependencyPropertyKey VideoDurationPropertyKey =
			DependencyProperty.RegisterReadOnly("VideoDuration", typeof(TimeSpan), typeof(VideoPlayerControl),
				new FrameworkPropertyMetadata(default(TimeSpan), FrameworkPropertyMetadataOptions.None));

		public static readonly DependencyProperty VideoDurationProperty = VideoDurationPropertyKey.DependencyProperty;

		public TimeSpan VideoDuration
		{
			get => (TimeSpan) GetValue(VideoDurationProperty);
			protected set => SetValue(VideoDurationPropertyKey, value);
		}

		static readonly DependencyPropertyKey PlaybackPositionPropertyKey =
			DependencyProperty.RegisterReadOnly("PlaybackPosition", typeof(TimeSpan), typeof(VideoPlayerControl),
				new FrameworkPropertyMetadata(default(TimeSpan), FrameworkPropertyMetadataOptions.None));

		public static readonly DependencyProperty PlaybackPositionProperty = PlaybackPositionPropertyKey.DependencyProperty;

		public TimeSpan PlaybackPosition
		{
			get => (TimeSpan) GetValue(PlaybackPositionProperty);
			protected set => SetValue(PlaybackPositionPropertyKey, value);
		}

		#endregion

		#region public methods

		/// <summary>
		/// The order matters here. Content is cleared before Close, and the host is unsubscribed
		/// before Dispose and then nulled, so any late preview events hit the early return.
		/// </summary>
		public void DestroyPreview()
		{
            // Clear reference to player content, so that player window can be garbage collected.
            _childWindow.Content = null;
			_childWindow.Close();
			_childWindow = null;

			_previewHost.PreviewHwndInitialized -= OnPreviewBuilt;
            _previewHost.SizeChanged -= OnPreviewResize;
            _previewHost.Dispose();
			_previewHost = null;
		}

		#endregion

		#region control event handlers

		/// <summary>
		/// Opens the file as soon as the path changes, and OnPreviewBuilt opens it again after
		/// Initialize. A path set before the preview exists is therefore opened at both points. A
		/// null or empty path is ignored and leaves any open file as it is.
		/// </summary>
		void OnFilePathChanged()
		{
			if (!string.IsNullOrEmpty(VideoFilePath))
			{
				Playback.OpenFile(VideoFilePath);
			}
		}

		/// <summary>
		/// _previewHost becomes null only in DestroyPreview, so a load after that builds nothing.
		/// The handle is passed in SourceInitialized because the child window's HWND exists only
		/// from then on.
		/// </summary>
		void OnLoaded(object sender, RoutedEventArgs args)
		{
			var parentWindow = this.FindVisualAncestor<Window>();

			// Only create the preview host with window if there is an ancestor window,
			// and the preview host was set.
			if (parentWindow == null || _previewHost == null)
			{
				return;
			}

			_previewHost.PreviewHwndInitialized += OnPreviewBuilt;
			_previewHost.SizeChanged += OnPreviewResize;

			_childWindow = new FrameworkElementTrackingWindow(this, parentWindow);
			// Link child window to video preview host
			_childWindow.SourceInitialized += delegate
			{
				_previewHost.SetParentHandle(new WindowInteropHelper(_childWindow).Handle);
			};
        
			_childWindow.Content = _previewHost;
			// Show child window to force media engine calculations and correct positioning
			_childWindow.Show();
			// This is necessary to prevent losing focus to the player window at this point.
			_childWindow.Activated += delegate
			{
				parentWindow.Activate();
			};
		}

		/// <summary>
		/// Removing the Loaded handler means a later reload of the same control won't rebuild the
		/// preview. The child window stays open here, and only DestroyPreview closes it.
		/// </summary>
		void OnUnloaded(object sender, RoutedEventArgs args)
		{
			Loaded -= OnLoaded;
			Unloaded -= OnUnloaded;

			Playback.Close();

			if (_previewHost != null)
			{
				_previewHost.PreviewHwndInitialized -= OnPreviewBuilt;
                _previewHost.SizeChanged -= OnPreviewResize;
            }
		}

		void OnPreviewBuilt(object sender, EventArgs args)
		{
			if (_previewHost == null)
			{
				// return if host has been deallocated.
				return;
			}
        
			var hwnd = _previewHost.PreviewHwnd;
			Playback.Initialize(hwnd);

			if (!string.IsNullOrEmpty(VideoFilePath))
			{
				Playback.OpenFile(VideoFilePath);
			}
        }

        void OnPreviewResize(object sender, SizeChangedEventArgs args)
        {
            if (_previewHost == null)
            {
                // return if host has been deallocated.
                return;
            }

            // zoomLevel compares the DPI scale of the host's presentation source with the system
            // DPI scale, and falls back to 1.0 when there is no source. Example: M11 1.5 with a
            // system DPI of 144 gives 1.5/1.5 = 1.0. M11 1.0 with a system DPI of 192 gives 0.5,
            // so a converted 900x600 becomes 450x300 before the int truncation.
            var scaleFactor = PresentationSource.FromVisual(_previewHost)?.CompositionTarget?.TransformToDevice.M11
                               ?? 1.0;

            var dpiScaling = (MonitorAware.Models.DpiChecker.GetSystemDpi().X / 96.0);

            var zoomLevel = scaleFactor / dpiScaling;
            
            var newSizeInPixels = ScaleUI.ConvertPointsToPixels(args.NewSize);

            Playback.Resize((int)(newSizeInPixels.Width * zoomLevel), (int)(newSizeInPixels.Height * zoomLevel));
        }

        #endregion

        #region IVideoPlayback event handlers

        void IVideoPlayback_OnError(object sender, VideoPlayerErrorEventArgs args)
		{
			VideoPlayerError?.Invoke(this, args);
		}

		/// <summary>
		/// The values are treated as 100-nanosecond ticks, so 10,000,000 becomes one second.
		/// </summary>
		void OnPlaybackOpen(object sender, EventArgs args)
		{
			VideoDuration = TimeSpan.FromTicks(Playback.GetLength());
		}

		void OnPlaybackStep(object sender, EventArgs args)
		{
			PlaybackPosition = TimeSpan.FromTicks(Playback.GetPosition());
		}

		#endregion
	}
}
