/*
 * Shows a captured image in a preview window where the user annotates, zooms, copies, saves,
 * uploads or discards it, and turns that choice into a PreviewResult. ShowPreviewAsync creates a
 * TaskCompletionSource, shows the window and awaits it, and the command handlers or a window close
 * complete that source. After that it writes the rendered image back to the capture, saves the
 * annotation defaults to settings and hides the window rather than closing it. The view model
 * lives as long as this object, and the window is reused when the same capture is shown again.
 */
using ImageAnnotation;
using SnagitLite;
using SnagitLite.PreviewRecording;
using SnagitLite.Settings;
using SnagitLite.Telemetry;
using SnagitLite.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using IClipboard = LiteRecorderCommon.Utilities.IClipboard;
using IFilePicker = LiteRecorderCommon.Utilities.IFilePicker;
using IPngEncoder = LiteRecorderCommon.Utilities.IPngEncoder;
using SnagitLiteUtilities = SnagitLite.Utilities;

namespace LiteRecorderCommon
{
	namespace VideoRecorder
	{
		public class ImagePreviewState : IImagePreviewState
		{
			private readonly IUIFactory _uiFactory;
			private readonly IMessageBox _messageBox;
			private readonly Upload.IUploader _uploader;
			private readonly ISettings _settings;
			private readonly IFilePicker _filePicker;
			private readonly IClipboard _clipboardWrapper;
			private readonly ITelemetry _telemetry;
			private readonly IPngEncoder _pngEncoder;
			private readonly SnagitLiteUtilities.IFile _file;

			private TaskCompletionSource<PreviewResult> _source;
			private IPreviewImageWindow _window;
			private IImageCapture _media;

			private PreviewImageViewModel _vm;

			/// <summary>
			/// Maps drawing tools to the telemetry event sent when an object of that kind is
			/// created; tools not listed here send no event.
			/// </summary>
			private Dictionary<ToolMode, TelemetryEvent> _createObjectTelemetry = new Dictionary<ToolMode, TelemetryEvent>
			{
				{ ToolMode.Arrow, TelemetryEvent.ArrowDrawn },
				{ ToolMode.Callout, TelemetryEvent.CalloutDrawn },
				{ ToolMode.Highlight, TelemetryEvent.HighlightDrawn },
				{ ToolMode.Shape, TelemetryEvent.ShapeDrawn },
			};


			public ImagePreviewState(IUIFactory uiFactory, IMessageBox messageBox, Upload.IUploader uploader, IProcess process,
				ISettings settings, IFilePicker filePicker, IClipboard clipboardWrapper, ITelemetry telemetry, IPngEncoder pngEncoder,
				SnagitLiteUtilities.IFile file)
			{
				_uiFactory = uiFactory;
				_messageBox = messageBox;
				_uploader = uploader;
				_settings = settings;
				_filePicker = filePicker;
				_clipboardWrapper = clipboardWrapper;
				_telemetry = telemetry;
				_pngEncoder = pngEncoder;
				_file = file;

				// The view model is built once and reused for every preview. Annotation and
				// callout defaults are seeded from settings here and written back at the end of
				// each ShowPreviewAsync. UploadLaterCommand completes whichever _source is current
				// with DeferUpload.
				_vm = new PreviewImageViewModel
				{
					UploadCommand = new WPFCommonViewModel.Command.RelayCommand(OnConfirm),
					DeleteCommand = new WPFCommonViewModel.Command.RelayCommand(OnDelete),
					CopyToClipboardCommand = new WPFCommonViewModel.Command.RelayCommand(OnCopyToClipboard),
					SaveToFileCommand = new WPFCommonViewModel.Command.RelayCommand(OnSaveToFileCommand),
					DefaultAnnotationColor = _settings.Get<System.Windows.Media.Color>(Setting.DefaultAnnotationColor),
					DefaultCalloutColor = _settings.Get<System.Windows.Media.Color>(Setting.DefaultCalloutColor),
					DefaultCalloutFontFamily = _settings.Get<System.Windows.Media.FontFamily>(Setting.DefaultCalloutFontFamily),
					DefaultCalloutFontSize = _settings.Get<double>(Setting.DefaultCalloutFontSize),
					ZoomInCommand = new WPFCommonViewModel.Command.RelayCommand(ZoomIn),
					ZoomOutCommand = new WPFCommonViewModel.Command.RelayCommand(ZoomOut),
					ZoomToActualSizeCommand = new WPFCommonViewModel.Command.RelayCommand(ResetZoom),
					DrawObjectCreatedCommand = new WPFCommonViewModel.Command.RelayCommand<ToolMode>(OnObjectCreated),
					UploadLaterCommand = new WPFCommonViewModel.Command.RelayCommand(() => _source.SetResult(PreviewResult.DeferUpload)),
				};
			}

			public async Task<PreviewResult> ShowPreviewAsync(IImageCapture media)
			{
				// A fresh source per call; every handler completes whichever source is current at
				// the time it runs.
				_source = new TaskCompletionSource<PreviewResult>();

				// A new window is built only for a different, non-null capture. Passing the same
				// capture again keeps the existing window and its annotations, and leaves the zoom
				// where it was.
				if (media != null && _media != media)
				{
					_media = media;

					_vm.PreviewImageSource = media.Image;
					ResetZoom();

					_window = _uiFactory.CreatePreviewImageWindow();
					// Closed stays subscribed until the window really closes, whereas Closing is
					// attached only for the duration of each call.
					_window.Closed += OnWindowClosed;
					_window.DataContext = _vm;
				}

				// While attached, Closing cancels a user close and reports it as DeferUpload. It
				// is detached before returning, so a later CloseWindow really closes the window.
				_window.Closing += OnWindowClosing;
				_window.Show();

				var result = await _source.Task;

				// The rendered image includes the annotations, so the capture carries them
				// whatever result was chosen.
				_media.Image = _window.RenderedImage;

				_settings.Set(Setting.DefaultAnnotationColor, _vm.DefaultAnnotationColor);
				_settings.Set(Setting.DefaultCalloutColor, _vm.DefaultCalloutColor);
				_settings.Set(Setting.DefaultCalloutFontFamily, _vm.DefaultCalloutFontFamily);
				_settings.Set(Setting.DefaultCalloutFontSize, _vm.DefaultCalloutFontSize);

				_window.Closing -= OnWindowClosing;
				_window.Hide();
				return result;
			}

			private void ZoomIn()
			{
				// Clamped to the last index: with 5 levels and index 4, ZoomIn leaves it at 4.
				_vm.ZoomIndex = System.Math.Min(_vm.ZoomLevels.Count - 1, _vm.ZoomIndex + 1);
			}

			private void ZoomOut()
			{
				_vm.ZoomIndex = System.Math.Max(0, _vm.ZoomIndex - 1);
			}

			private void ResetZoom()
			{
				// Selects the level equal to exactly 1.0; if there is none, FindIndex yields -1.
				_vm.ZoomIndex = _vm.ZoomLevels.FindIndex(z => z == 1.0);
			}

			public void CloseWindow()
			{
				// During an awaited preview, OnWindowClosing cancels this and ends the preview
				// with DeferUpload. After ShowPreviewAsync returns, the close goes through and
				// OnWindowClosed reports the annotation count.
				_window.Close();
			}

			private void OnCopyToClipboard()
			{
				// Stored first so the clipboard receives the annotated version.
				_media.Image = _window.RenderedImage;
				if (_clipboardWrapper.TrySetImage(_media.Image))
				{
					_telemetry.TrackEvent(TelemetryEvent.CopyImageCapture);
					// Choosing to close the preview ends it with DeferUpload; otherwise editing
					// continues and the awaited task stays pending.
					if (!PromptToContinue(LiteRecorderRes.Resources.CaptureCopiedTitle, LiteRecorderRes.Resources.CaptureCopiedMessage))
						_source.SetResult(PreviewResult.DeferUpload);
				}
				else
				{
					_messageBox.ShowModal(_window.GetWindow(), LiteRecorderRes.Resources.CaptureCopyFailedTitle, LiteRecorderRes.Resources.CaptureCopyFailedMessage);
				}
			}

			private void OnSaveToFileCommand()
			{
				string fileName;
				// A cancelled dialog does nothing.
				if (_filePicker.SaveFileDialog(_media.SaveDialogFilter, _media.DefaultFileName, out fileName))
				{
					var success = false;
					try
					{
						// The save event is tracked before the write, so a save that fails is
						// still counted.
						_telemetry.TrackEvent(TelemetryEvent.SaveImageCapture);
						_media.Image = _window.RenderedImage;
						_pngEncoder.SaveAs(_media.Image, fileName);
						success = true;
					}
					catch(System.Exception ex) when (ex is System.IO.IOException || ex is System.UnauthorizedAccessException)
					{
						// A trailing period is dropped before the text goes into the resource
						// format, so "Access is denied." becomes "Access is denied".
						var message = ex.Message.EndsWith(".") ? ex.Message.Substring(0, ex.Message.Length - 1) : ex.Message;
						var text = string.Format(LiteRecorderRes.Resources.CaptureSaveFailedMessage, message);
						_messageBox.ShowModal(_window.GetWindow(), LiteRecorderRes.Resources.CaptureSaveFailedTitle, text);
					}
					// The continue prompt appears only when the file was written; only I/O and
					// access errors are caught above, and other exceptions leave the command.
					if (success && !PromptToContinue(LiteRecorderRes.Resources.CaptureSavedTitle, LiteRecorderRes.Resources.CaptureSavedMessage))
						_source.SetResult(PreviewResult.DeferUpload);
				}
			}

			private bool PromptToContinue(string title, string message)
			{
				var result = _messageBox.ShowModal(_window.GetWindow(), title, message, MessageBoxButton.YesNo, new Dictionary<MessageBoxResult, string>
				{
					{ MessageBoxResult.Yes, LiteRecorderRes.Resources.ContinueEditing },
					{ MessageBoxResult.No, LiteRecorderRes.Resources.ClosePreview },
				});
				// Any result other than No, not just Yes, counts as continue editing.
				return result != MessageBoxResult.No;
			}

			private void OnWindowClosing(object sender, CancelEventArgs e)
			{
				// Ignore the close. Handled the same way as if the user asked to close

				e.Cancel = true;
				_source.SetResult(PreviewResult.DeferUpload);
			}

			private void OnConfirm()
			{
				_media.Image = _window.RenderedImage;
				// The upload is started but not awaited, and the preview ends with Upload straight
				// away.
				_uploader.StartFileUpload(_media.GetUploadable());
				_source.SetResult(PreviewResult.Upload);
			}

			private void OnDelete()
			{
				var result = _messageBox.ShowModal(_window.GetWindow(), LiteRecorderRes.Resources.ClosePreviewTitle, LiteRecorderRes.Resources.ClosePreviewText, MessageBoxButton.YesNo, new Dictionary<MessageBoxResult, string>
				{
					{ MessageBoxResult.Yes, LiteRecorderRes.Resources.ClosePreviewYes },
					{ MessageBoxResult.No, LiteRecorderRes.Resources.ClosePreviewNo },
				});

				// Only Yes discards; any other answer leaves the preview open and the task
				// pending.
				if (result == MessageBoxResult.Yes)
				{
					try
					{
						// On IOException the file may remain, but the preview still ends with
						// Cancel; other exceptions propagate.
						_file.Delete(_media.FilePath);
					}
					catch (System.IO.IOException)
					{
						// Ignore if we can't delete the file.
					}
					_source.SetResult(PreviewResult.Cancel);
				}
			}

			private void OnObjectCreated(ToolMode mode)
			{
				if (_createObjectTelemetry.ContainsKey(mode))
					_telemetry.TrackEvent(_createObjectTelemetry[mode]);
			}

			private void OnWindowClosed(object sender, System.EventArgs args)
			{
				var window = sender as IPreviewImageWindow;
				window.Closed -= OnWindowClosed;

				// The handler detaches itself because each new capture gets a new window with its
				// own subscription. The count comes from the shared view model.
				_telemetry.TrackMetric(TelemetryMetric.AnnotationCount, _vm.AnnotationCount);
			}
		}
	}
}
