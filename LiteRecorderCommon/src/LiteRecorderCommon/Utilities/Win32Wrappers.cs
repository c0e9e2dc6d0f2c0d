/*
 * Thin wrappers put the clock, OS version, files, registry, message boxes, screens, clipboard,
 * timers and save dialogs behind interfaces, so callers can be handed substitutes in place of the
 * static Windows and WPF APIs. Most members forward straight to the API they wrap. A few add
 * behaviour of their own. The PNG encoder writes, reads and thumbnails images through an injected
 * file abstraction. The clipboard wrapper retries while the clipboard is busy. DelayedAction runs
 * one pending action at a time on an injected timer. FilePicker remembers the last save folder in
 * settings. RecordingLimitsHelper clamps a capture rectangle to size limits, even pixel sizes and
 * the right and bottom edges of the virtual screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using LiteRecorderCommon.Upload;
using MonitorAware.Models;
using Microsoft.Win32;
using RecorderUI.Utilities;
using SnagitLite.Settings;
using SnagitLite.Utilities;
using TechSmith.Win32.ScaleUI;
using VideoPlayerControls;
using Application = System.Windows.Application;
using Brushes = System.Windows.Media.Brushes;
using FileMode = System.IO.FileMode;
using MessageBox = System.Windows.MessageBox;
using OperatingSystem = System.OperatingSystem;
using PlatformID = System.PlatformID;
using Rectangle = System.Drawing.Rectangle;
using Screen = System.Windows.Forms.Screen;
using SystemInformation = System.Windows.Forms.SystemInformation;
using Timer = System.Windows.Threading.DispatcherTimer;

namespace LiteRecorderCommon.Utilities
{
	internal class DateTimeWrapper : IDateTime
	{
		public DateTime Now => DateTime.Now;
	}

	internal class EnvironmentWrapper : IEnvironment
	{
		public OperatingSystem OSVersion => Environment.OSVersion;
	}

	/// <summary>
	/// Either constructor wraps one FileInfo, and the properties read from it when asked, so
	/// reading Length needs the file to exist.
	/// </summary>
	public class FileInfoWrapper : IFileInfo
	{
		private readonly FileInfo _info;

		public FileInfoWrapper(string path)
		{
			_info = new FileInfo(path);
		}

		public FileInfoWrapper(FileInfo info)
		{
			_info = info;
		}

		public string FullName => _info.FullName;
		public DateTime CreationTime => _info.CreationTime;

		public long Length => _info.Length;
		public string Extension => _info.Extension;
	}

	public class FileSizeHelper
	{
		private const double BYTES_PER_KB = 1024;
		private const double BYTES_PER_MB = 1048576;
		private const double BYTES_PER_GB = 1073741824;

		/// <summary>
		/// Returns valid file size string.
		/// </summary>
		public static string FileSizeString(long bytes)
		{
			// Below 1 MB the size is shown as whole kilobytes truncated toward zero, so 1536 bytes
			// gives "1 KB" and 500 bytes gives "0 KB". Larger sizes use two decimals, so 1572864
			// bytes gives "1.50 MB". The decimal separator follows the current culture.
			if (bytes < BYTES_PER_MB)
			{
				return string.Format("{0} KB", (int)(bytes / BYTES_PER_KB));
			}

			if (bytes < BYTES_PER_GB)
			{
				return string.Format("{0:F2} MB", bytes / BYTES_PER_MB);
			}
			
			return string.Format("{0:F2} GB", bytes / BYTES_PER_GB);
		}
	}

    /// <summary>
    /// Forwards to the static DPI helpers so callers can substitute them; the first method applies
    /// PointToPixelTransform to the given bounds.
    /// </summary>
    public class DpiCheckerWrapper : IDpiChecker
    {
        public Rect ScaleUIPointToPixelTransformBounds(Rect src)
        {
            return PointToPixelTransform.TransformBounds(src);
        }

        public Dpi GetSystemDpi()
        {
            return DpiChecker.GetSystemDpi();
        }

        public Dpi GetDpiFromRect(Rect sourceRect)
        {
            return DpiChecker.GetDpiFromRect(sourceRect);
        }
    }

    /// <summary>
    /// Each wrapper holds one RegistryKey and releases it in Dispose. CreateSubKey creates or opens
    /// the subkey and returns it in a new wrapper, which the caller then owns.
    /// </summary>
    internal class RegistryKeyWrapper : IRegistryKey
	{
		private RegistryKey _key;

		public RegistryKeyWrapper(RegistryKey key)
		{
			_key = key;
		}

		public IRegistryKey CreateSubKey(string subkey)
		{
			return new RegistryKeyWrapper(_key.CreateSubKey(subkey));
		}

		public void SetValue(string name, object value)
		{
			_key.SetValue(name, value);
		}

		public void SetValue(string name, object value, RegistryValueKind valueKind)
		{
			_key.SetValue(name, value, valueKind);
		}

		public object GetValue(string name)
		{
			return _key.GetValue(name);
		}

		public void DeleteValue(string name, bool throwOnMissingValue)
		{
			_key.DeleteValue(name, throwOnMissingValue);
		}

		public void DeleteSubKeyTree(string subkey)
		{
			_key.DeleteSubKeyTree(subkey);
		}

		public void Dispose()
		{
			_key.Dispose();
		}
	}

	internal class RegistryWrapper : IRegistry
	{
		/// <summary>
		/// Each read builds a new wrapper around the current-user root key.
		/// </summary>
		public IRegistryKey CurrentUser => new RegistryKeyWrapper(Registry.CurrentUser);
	}

	internal class MessageBoxWrapper : IMessageBox
	{
		public bool ShowCentered(Window owner, string title, string message, Rect center)
		{
			return Show(owner, title, message, MessageBoxButton.OK) == MessageBoxResult.OK;
		}

		public bool ShowModal(Window owner, string title, string message)
		{
			return Show(owner, title, message, MessageBoxButton.OK) == MessageBoxResult.OK;
		}

		public MessageBoxResult ShowModal(Window owner, string title, string message, MessageBoxButton buttons, IDictionary<MessageBoxResult, string> buttonCaptionsOverride = null, bool reverseDefault = false)
		{
			return Show(owner, title, message, buttons);
		}

		private MessageBoxResult Show(Window owner, string title, string message, MessageBoxButton buttons)
		{
			// With an owner the box is modal to that window; without one, the overload that takes
			// no owner is used.
			return owner != null ? MessageBox.Show(owner, message, title, buttons) : MessageBox.Show(message, title, buttons);
		}
	}

	public class OSChecker : IOSChecker
	{
		private readonly IEnvironment _environment;

		public OSChecker(IEnvironment environment)
		{
			_environment = environment;
		}

		/// <summary>
		/// Accepts only the Windows NT platform with a major version of 10 or more, so 6.3 is
		/// rejected and 10.0 is accepted.
		/// </summary>
		public bool IsSupportedOS()
		{
			return _environment.OSVersion.Platform == PlatformID.Win32NT && _environment.OSVersion.Version.Major >= 10;
		}
	}

	public class PngEncoder : IPngEncoder
	{
		private const int _thumbWidth = 100;
		private readonly IFile _file;

		public PngEncoder(IFile file)
		{
			_file = file;
		}

		public Stream CreateStream(BitmapSource src)
		{
			var stream = new MemoryStream();
			SaveToStream(src, stream);
			// The stream is left positioned after the encoded data, so a reader has to rewind it
			// before reading.
			return stream;
		}

		public void SaveAs(BitmapSource src, string filePath)
		{
			try
			{
				// An existing file is deleted first. An IOException from deleting, opening or
				// encoding is swallowed, so the caller gets no sign that the file was not written.
				if (_file.Exists(filePath))
				{
					_file.Delete(filePath);
				}

				using (var stream = _file.CreateWriteStream(filePath))
				{
					SaveToStream(src, stream);
				}
			}
			catch (System.IO.IOException) {}
		}

		public BitmapSource LoadImage(string imagePath, bool isThumbnail = false)
		{
			using (var stream = _file.CreateReadStream(imagePath))
			{
				var image = new BitmapImage();
				// If reading a thumbnail, set a low pixel width to reduce memory usage
				image.DecodePixelWidth = isThumbnail? _thumbWidth : 0;
				image.BeginInit();
				image.StreamSource = stream;
				// OnLoad decodes the whole image during EndInit, so the stream can be disposed
				// when the using block ends and the returned image stays usable.
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.EndInit();
				return image;
			}
		}

		private void SaveToStream(BitmapSource src, Stream stream)
		{
			// One frame built from the source is encoded as PNG and written at the stream's
			// current position.
			var encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(src));
			encoder.Save(stream);
		}
	}

	public class ScreenInfo
	{
		public Rectangle Bounds { get; set; }
		public Rectangle WorkingArea { get; set; }
	}

	internal class ScreenProvider : IScreenProvider
	{
		/// <summary>
		/// Each read takes a fresh snapshot of every monitor's bounds and working area in a new
		/// list, so a change to the display layout shows up on the next read.
		/// </summary>
		public List<ScreenInfo> AllScreens => Screen.AllScreens.Select(s => new ScreenInfo {Bounds = s.Bounds, WorkingArea = s.WorkingArea}).ToList();
	}

	public class ClipboardWrapper : IClipboard
	{
		public bool TrySetImage(BitmapSource image)
		{
			// Up to 5 attempts, 0.1 second apart, as for text.
			for (int attempt = 1; ; attempt++)
			try
			{
				// The when filter lets failed attempts 1 to 4 sleep and loop again. The fifth
				// failure falls through to the next catch and returns false, so a call can block
				// the thread for about 0.4 seconds.
				System.Windows.Clipboard.SetImage(image);
				return true;
			}
			catch (ExternalException) when (attempt < 5)
			{
				System.Threading.Thread.Sleep(100);
			}
			catch (ExternalException)
			{
				return false;
			}
		}

		public bool TrySetText(string text)
		{
			// Up to 5 attempts, 0.1 second apart, while another process holds the clipboard.
			for (int attempt = 1; ; attempt++)
			try
			{
				System.Windows.Clipboard.SetText(text);
				return true;
			}
			catch (System.Runtime.InteropServices.ExternalException) when (attempt < 5)
			{
				System.Threading.Thread.Sleep(100);
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				return false;
			}
		}
	}

	public class DelayedAction : IDelayedAction
	{
		private ITimer _delayTimer;
		private EventHandler _pendingTick;

		public DelayedAction(ITimer delayTimer)
		{
			_delayTimer = delayTimer;
		}

		/// <summary>
		/// Only one action can be pending at a time: while the timer runs, a new action is dropped
		/// and false is returned rather than queued.
		/// </summary>
		public bool PerformActionAfterDelay(Action action, TimeSpan delay)
		{
			if (_delayTimer.IsEnabled)
			{
				return false;
			}

			_delayTimer.Interval = delay;
			_pendingTick = TimerTick;
			_delayTimer.Tick += _pendingTick;
			_delayTimer.Start();

			return true;

			// The timer is stopped before the action runs, so the action itself can start another
			// delay. The handler then removes itself, so each scheduled action fires once.
			void TimerTick(object sender, EventArgs eventArgs)
			{
				_delayTimer.Stop();
				action();
				_delayTimer.Tick -= TimerTick;
			}
		}

		public void CancelAction()
		{
			// The Tick handler is removed too, so the cancelled action does not run with the next
			// started delay.
			_delayTimer?.Stop();
			if (_delayTimer != null) _delayTimer.Tick -= _pendingTick;
		}
	}

	public class FilePicker : IFilePicker
	{
		private readonly ISettings _settings;
		private readonly CreateSaveFileDialog _createSaveDialog;

		public FilePicker(CreateSaveFileDialog createSaveDialog, ISettings settings)
		{
			_createSaveDialog = createSaveDialog;
			_settings = settings;
		}

		public bool SaveFileDialog(string filter, string defaultFileName, out string filepath)
		{
			var dialog = _createSaveDialog();
			dialog.InitialDirectory = _settings.Get<string>(Setting.DefaultSaveDirectory);
			dialog.Filter = filter;
			dialog.FileName = defaultFileName;

			// On OK the folder of the chosen file becomes the next default save folder. On cancel
			// the out path is empty and false is returned.
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				filepath = dialog.FileName;
				_settings.Set(Setting.DefaultSaveDirectory, Path.GetDirectoryName(filepath));
				return true;
			}

			filepath = string.Empty;
			return false;
		}
	}

	public class SaveFileDialogWrapper : ISaveFileDialog
	{
		private System.Windows.Forms.SaveFileDialog _dialog = new System.Windows.Forms.SaveFileDialog();

		public string InitialDirectory
		{
			get => _dialog.InitialDirectory;
			set => _dialog.InitialDirectory = value;
		}

		public string Filter
		{
			get => _dialog.Filter;
			set => _dialog.Filter = value;
		}

		public string FileName
		{
			get => _dialog.FileName;
			set => _dialog.FileName = value;
		}

		public DialogResult ShowDialog() => _dialog.ShowDialog();
	}

    /// <inheritdoc cref="VideoPlayerControls.ITimer" />
	public class MockableTimer : Timer, ITimer
	{
	    /// <summary>
	    /// The explicit interface members forward to the DispatcherTimer, so Tick is raised on the
	    /// dispatcher thread that created the timer.
	    /// </summary>
	    TimeSpan ITimer.Interval { get => Interval; set => Interval = value; }
	    bool ITimer.IsEnabled { get => IsEnabled; set => IsEnabled = value; }

        void ITimer.Start() => Start();
	    void ITimer.Stop() => Stop();
        event EventHandler ITimer.Tick
	    {
	        add => Tick += value;
	        remove => Tick -= value;
	    }
	}

	public class RecordingLimitsHelper
	{
		private readonly IVirtualScreen _virtualScreen;

		public RecordingLimitsHelper() : this(new VirtualScreenWrapper()) {}

		public RecordingLimitsHelper(IVirtualScreen virtualScreen)
		{
			_virtualScreen = virtualScreen;
		}

		/// <summary>
		/// Converts the selection from points to pixels, applies the pixel rules, and converts the
		/// result back, so the limits are enforced in physical pixels.
		/// </summary>
		public Rect ApplyRecordingConstraintsPoints(Rect selection)
		{
			var selectionPixels = PointToPixelTransform.TransformBounds(selection);
			var modifiedSelection = ApplyRecordingConstraintsPixels(selectionPixels);

			return PixelToPointTransform.TransformBounds(modifiedSelection);
		}

		public Rect ApplyRecordingConstraintsPixels(Rect selection)
		{
			// Each minimum grows with the other side. The minimum width is MinWidth scaled by
			// height over MaxScaledHeight, and the minimum height is scaled the same way, neither
			// going below its base minimum; adding 0.5 before rounding pushes the result up.
			var minWidthFourToThree = Math.Max(RecordingLimits.MinWidth, Math.Round(selection.Height / RecordingLimits.MaxScaledHeight * RecordingLimits.MinWidth + 0.5));
			var minHeightFourToThree = Math.Max(RecordingLimits.MinHeight, Math.Round(selection.Width / RecordingLimits.MaxScaledWidth * RecordingLimits.MinHeight + 0.5));

			minWidthFourToThree = GetNextEvenNumber(minWidthFourToThree);
			minHeightFourToThree = GetNextEvenNumber(minHeightFourToThree);

			// Each side is clamped between its minimum and its maximum, then made even.
			selection.Width = Math.Max(minWidthFourToThree, Math.Min(RecordingLimits.MaxWidth, selection.Width));
			selection.Height = Math.Max(minHeightFourToThree, Math.Min(RecordingLimits.MaxHeight, selection.Height));

			selection.Width = GetNextEvenNumber(selection.Width);
			selection.Height = GetNextEvenNumber(selection.Height);

			// The virtual screen rectangle covers all monitors and is converted to pixels so it
			// can be compared with the selection.
			var allScreens = _virtualScreen.GetRect();
			SafeScaleUI.ConvertPointsToPixels(ref allScreens);

			// Overflow past the right edge is made even so the shrunk width stays even: an
			// overflow of 3 becomes 4. If shrinking would go below the minimum width, the
			// selection is instead moved left so it ends at the screen's right edge with the
			// minimum width.
			var xOverflow = selection.Right - allScreens.Right;
			xOverflow = GetNextEvenNumber(xOverflow);
			if (xOverflow > 0)
			{
				selection.Width -= xOverflow;
				if (selection.Width < minWidthFourToThree)
				{
					selection.X = allScreens.Right - minWidthFourToThree;
					selection.Width = minWidthFourToThree;
				}
			}

			// The bottom edge is handled the same way, moving the selection up when the shrunk
			// height would be too small.
			var yOverflow = selection.Bottom - allScreens.Bottom;
			yOverflow = GetNextEvenNumber(yOverflow);
			if (yOverflow > 0)
			{
				selection.Height -= yOverflow;
				if (selection.Height < minHeightFourToThree)
				{
					selection.Y = allScreens.Bottom - minHeightFourToThree;
					selection.Height = minHeightFourToThree;
				}
			}

			return selection;
		}

		private int GetNextEvenNumber(double value)
		{
			// Rounds to the nearest even integer, with odd values going away from zero: 5 gives 6,
			// 7 gives 8, 6.9 gives 6 and -3 gives -4.
			return (int) Math.Round(value / 2, MidpointRounding.AwayFromZero) * 2;
		}
	}
}
