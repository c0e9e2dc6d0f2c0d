/*
 * Drives the upload progress window for one captured media item and turns the uploader's events
 * and the user's choices into a single UploadResultInfo. DoUploadAsync hooks the uploader,
 * progress bar and sign-in events and starts the upload without awaiting it. It then waits on a
 * TaskCompletionSource that one of the handlers completes: upload complete, the bar finishing, a
 * cancel, or Upload Later. On failure the bar offers Save As, Upload Later and Retry, and Retry
 * restarts the upload with every handler still attached. A handler that sets the result and then
 * closes the bar unhooks Cancelled first, because SetResult throws if it is called twice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using LiteRecorderCommon.SignIn;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Utilities;
using LiteRecorderRes;
using MonitorAware.Models;
using SnagitLite.Telemetry;
using SnagitLite.Utilities;
using WPFCommonViewModel.Command;
using ProgressChangedEventArgs = LiteRecorderCommon.Upload.ProgressChangedEventArgs;

namespace LiteRecorderCommon.VideoRecorder
{
	public class UploadingState : IUploadingState
	{
		private readonly IProgressBar _progressBar;
		private readonly IUploader _uploader;
		private readonly IFile _file;
		private readonly ITelemetry _telemetry;
		private readonly IFilePicker _filePicker;
		private readonly ISignInManager _signInManager;
		private readonly IClipboard _clipboard;
		private readonly IUploadCompleteDialog _completeDialog;
		private readonly IMessageBox _messageBox;

		/// <summary>
		/// DoUploadAsync resets these fields at the start of each upload, and the handlers read
		/// them during that upload.
		/// </summary>
		private TaskCompletionSource<UploadResultInfo> _source;
		private ICapture _media;
		private bool _uploadError;
		private UploadCompleteButtons _completeButtons;
		
		public UploadingState(IProgressBar progressBar, IUploader uploader, IFile file, ITelemetry telemetry, IFilePicker filePicker, ISignInManager signInManager, IClipboard clipboard, IUploadCompleteDialog completeDialog, IMessageBox messageBox)
		{
			_progressBar = progressBar;
			_uploader = uploader;
			_file = file;
			_telemetry = telemetry;
			_filePicker = filePicker;
			_signInManager = signInManager;
			_clipboard = clipboard;
			_completeDialog = completeDialog;
			_messageBox = messageBox;
		}

		public async Task<UploadResultInfo> DoUploadAsync(ICapture media, UploadCompleteButtons completeButtons = UploadCompleteButtons.Continue)
		{
			_source = new TaskCompletionSource<UploadResultInfo>();
			_media = media;
			_completeButtons = completeButtons;
			_uploadError = false;

			_signInManager.ExternalInteractionCompleted += SignInManager_ExternalInteractionCompleted;

			_progressBar.Show(Resources.UploadProgressBarTitle, Resources.UploadingMessage);

			_progressBar.CanCancel = _uploader.CanCancel;
			_progressBar.Cancelled += OnCancelled;
			_progressBar.Finished += ProgressBar_Finished;
			_uploader.CanCancelChanged += Uploader_CanCancelChanged;
			_uploader.ProgressChanged += OnProgressChanged;
			_uploader.UploadComplete += OnUploadComplete;
			// The outcome arrives through UploadComplete and the bar's events, which complete
			// _source.
			var uploadTask = _uploader.CompleteUploadAsync();

			var result = await _source.Task;
			// Handlers are unhooked only after the result is set, so an upload restarted by Retry
			// still reports through them.
			_signInManager.ExternalInteractionCompleted -= SignInManager_ExternalInteractionCompleted;
			_uploader.ProgressChanged -= OnProgressChanged;
			_uploader.UploadComplete -= OnUploadComplete;
			_progressBar.Cancelled -= OnCancelled;
			_uploader.CanCancelChanged -= Uploader_CanCancelChanged;
			_progressBar.Finished -= ProgressBar_Finished;

			return result;
		}

		private void SignInManager_ExternalInteractionCompleted(object sender, EventArgs e)
		{
			_progressBar.BringToFront();
		}

		private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			_progressBar.SetProgress(e.Progress);
		}

		private void OnUploadComplete(object sender, UploadCompleteEventArgs e)
		{
			// Cancelling is enabled again for every outcome, whatever the uploader last reported.
			_progressBar.CanCancel = true;

			// The link is copied to the clipboard and shown in the complete dialog, whose return
			// decides whether the preview is shown again. Finished and Cancelled are unhooked
			// first so that closing the bar does not set a second result.
			if (e.Success && !string.IsNullOrEmpty(e.LinkToContent))
			{
				_telemetry.TrackEvent(TelemetryEvent.UploadSucceeded);
				_progressBar.Finished -= ProgressBar_Finished;
				_progressBar.Cancelled -= OnCancelled;
				_progressBar.Close();

				var wasClipboardSet = _clipboard.TrySetText(e.LinkToContent);

				var reshowPreview = _completeDialog.ShowDialog(wasClipboardSet, e.LinkToContent, _completeButtons);

				_source.SetResult(new UploadResultInfo
				{
					Status = UploadStatus.Succeeded,
					ReshowPreview = reshowPreview
				});
			}
			else if (e.Success && _completeButtons == UploadCompleteButtons.OK)
			{
				// With OK buttons and no link, the bar stays open in its finished state, and
				// ProgressBar_Finished sets the result later.
				_telemetry.TrackEvent(TelemetryEvent.UploadSucceeded);
				var message = Resources.FinishedUploadingMessageNoCallback;
				var button = Resources.Close;
				_progressBar.SetTitle(Resources.FinishedUploadingTitle);
				_progressBar.SetFinished(message, button);
			}
			else if (e.Success)
			{
				_telemetry.TrackEvent(TelemetryEvent.UploadSucceeded);
				_progressBar.Finished -= ProgressBar_Finished;
				_progressBar.Cancelled -= OnCancelled;
				_progressBar.Close();

				// OK is captioned Close and Cancel is captioned Continue Editing; choosing
				// Continue Editing asks for the preview to be shown again.
				var result = _messageBox.ShowModal(	null,
					Resources.FinishedUploadingTitle,
					Resources.FinishedUploadingMessageNoCallback,
					MessageBoxButton.OKCancel,
					new Dictionary<MessageBoxResult, string>
					{
						{ MessageBoxResult.OK, Resources.Close },
						{ MessageBoxResult.Cancel, Resources.ContinueEditing }
					});

				_source.SetResult(new UploadResultInfo
				{
					Status = UploadStatus.Succeeded,
					ReshowPreview = result == MessageBoxResult.Cancel
				});
			}
			else
			{
				// A missing status code is recorded as error code 0.
				var errorCode = e.StatusCode.HasValue ? (int)e.StatusCode.Value : 0;
				_telemetry.TrackEvent(TelemetryEvent.UploadError);
				_telemetry.TrackMetric(TelemetryMetric.UploadErrorCode, errorCode);
				// Marks the failure so a later cancel reports Failed instead of Canceled and skips
				// the cancel telemetry event.
				_uploadError = true;
				ShowUploadFailedDialogOptions();
			}
		}

		private void ProgressBar_Finished(object sender, StyledProgressBarFinishedEventArgs args)
		{
			// The bar's Finished event reports success with ReshowPreview left at its default.
			_source.SetResult(new UploadResultInfo {Status = UploadStatus.Succeeded});
		}

		private void ShowUploadFailedDialogOptions()
		{
			var saveAsButton = new MessageBoxButtonViewModel
			{
				Text = Resources.SaveVideoAs,
				Command = new RelayCommand(SaveVideoAs)
			};

			var uploadLaterButton = new MessageBoxButtonViewModel
			{
				Text = Resources.UploadLater,
				Command = new RelayCommand(async () => await UploadLater())
			};

			var retryButton = new MessageBoxButtonViewModel
			{
				Text = Resources.Retry,
				IsDefault = true,
				Command = new RelayCommand(async () => await Retry())
			};

			// The failed state keeps the bar open, and the result stays unset until one of these
			// buttons or a cancel settles it.
			_progressBar.SetFailed(Resources.UploadFailedDialogTitle, Resources.UploadFailedDialogMessage, new[] { saveAsButton, uploadLaterButton, retryButton });
		}

		private async Task Retry()
		{
			_uploadError = false;
			_progressBar.Reset();
			_progressBar.SetTitle(Resources.UploadProgressBarTitle);
			_progressBar.SetMessage(Resources.UploadingMessage);

			// The current upload is cancelled before a new upload of the same media starts. Its
			// outcome comes back through OnUploadComplete, which is still hooked.
			await _uploader.CancelAsync(false);

			_uploader.StartFileUpload(_media.GetUploadable());
			await _uploader.CompleteUploadAsync();
		}

		private void Uploader_CanCancelChanged(object sender, EventArgs e)
		{
			// The bar mirrors the uploader's cancel flag and returns to the uploading message.
			_progressBar.CanCancel = _uploader.CanCancel;
			_progressBar.SetMessage(Resources.UploadingMessage);
		}

		/// <summary>
		/// The result is set before the uploader's cancel is awaited.
		/// </summary>
		private async void OnCancelled(object sender, EventArgs eventArgs)
		{
			if (!_uploadError)
			{
				_telemetry.TrackEvent(TelemetryEvent.UploadCanceled);
			}

			_source.SetResult(new UploadResultInfo {Status = _uploadError ? UploadStatus.Failed : UploadStatus.Canceled});
			await _uploader.CancelCompleteAsync();
		}

		private void SaveVideoAs()
		{
			// A cancelled save dialog still falls through to cancel the upload and close the bar; a
			// failed copy keeps the bar's failure options open.
			if (_filePicker.SaveFileDialog(_media.SaveDialogFilter, _media.DefaultFileName, out var filepath))
			{
				try
				{
					if (_file.Exists(filepath))
					{
						_file.Delete(filepath);
					}

					// An existing file at the target path is deleted first, then the recorded file
					// is copied there, leaving the original in place.
					_file.Copy(_media.FilePath, filepath);
				}
				catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
				{
					return;
				}
			}
			
			_uploader.CancelAsync(false);
			// Cancelled stays attached here, so closing the bar raises OnCancelled, which sets the
			// result to Failed.
			_progressBar.Close();
		}

		private async Task UploadLater()
		{
			// The result is set before cancelling. Cancelled is unhooked before the bar closes, so
			// OnCancelled cannot set a second result.
			_source.SetResult(new UploadResultInfo { Status = UploadStatus.UploadLater });
			await _uploader.CancelAsync(false);
			_progressBar.Cancelled -= OnCancelled;
			_progressBar.Close();
		}
	}
}
