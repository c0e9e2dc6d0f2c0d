/*
 * Lets the user choose, over an editable screen selection, whether to capture an image or a video,
 * redo the selection, or cancel. GetCaptureChoice shows the HUD and awaits a TaskCompletionSource
 * that the HUD commands or a window close complete. Afterwards it unsubscribes from both windows
 * and stores the edited selection back into the settings. When the uploader cannot take images, it
 * returns Video without showing anything.
 */
using RecorderUI;
using RecorderUI.Utilities;
using LiteRecorderCommon.Upload;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace LiteRecorderCommon
{
	namespace VideoRecorder
	{
		public class PrecaptureChoiceState : IPrecaptureChoiceState
		{
			private ScreenSelectionEditor _selectionEdit;
			private IVirtualScreen _virtualScreen;
			private IUploader _uploader;
			private TaskCompletionSource<ChoiceResult> _taskSource;
			private ConfirmSelectionPrerecordingHudViewModel _hudVm;

			public PrecaptureChoiceState(IVirtualScreen virtualScreen, IUploader uploader)
			{
				_uploader = uploader;
				_virtualScreen = virtualScreen;
				_selectionEdit = new ScreenSelectionEditor();
				_hudVm = new ConfirmSelectionPrerecordingHudViewModel(_selectionEdit.ViewModel)
				{
					CaptureImageCommand = new WPFCommonViewModel.Command.RelayCommand(CaptureImage),
					CaptureVideoCommand = new WPFCommonViewModel.Command.RelayCommand(CaptureVideo),
					RedoSelectionCommand = new WPFCommonViewModel.Command.RelayCommand(RedoSelection),
					TextBoxResizeCommand = new WPFCommonViewModel.Command.RelayCommand(FitSelectionToScreen),
				};
			}

			public async Task<ChoiceResult> GetCaptureChoice(RecorderSettings settings, IRecordingWindow recordingWindow, IHudWindow hudWindow, BitmapSource desktopImage)
			{
				// No UI is shown, and the recording area in the settings is left unchanged.
				if (!_uploader.SupportsImages)
				{
					return ChoiceResult.Video;
				}

				_taskSource = new TaskCompletionSource<ChoiceResult>();
				recordingWindow.Closed += WindowClosed;
				// The overlay closing and the HUD starting to close both map to Cancel through the
				// same handler.
				hudWindow.Closing += WindowClosed;
				hudWindow.DataContext = _hudVm;

				_selectionEdit.StartEditingPoints(settings.RecordingAreaPoints, recordingWindow, hudWindow, desktopImage);

				hudWindow.Show(_selectionEdit.ViewModel.RecordingAreaPoints, recordingWindow.GetWindow());

				var result = await _taskSource.Task;
				recordingWindow.Closed -= WindowClosed;
				hudWindow.Closing -= WindowClosed;
				// Cleared so commands or closes arriving after the choice are ignored by the
				// null-conditional calls. A close raised before this runs (the overlay closing its
				// HUD, then itself) finds the choice made and does nothing: TrySetResult.
				_taskSource = null;

				// The edited area is saved for every result, including Cancel and Redo.
				settings.RecordingAreaPoints = _selectionEdit.ViewModel.RecordingAreaPoints.Rect;

				return result;
			}

			/// <summary>
			/// Redo can return to this choice only when images are supported, since otherwise
			/// GetCaptureChoice returns Video at once.
			/// </summary>
			public bool CanComeBackOnRedo() => _uploader.SupportsImages;

			private void FitSelectionToScreen()
			{
				// Run by the HUD's text box resize command; it replaces the selection with its
				// fitted version inside the virtual screen.
				var screenHelper = new ScreenBoundsHelper(_virtualScreen);
				_selectionEdit.ViewModel.RecordingAreaPoints.Rect = screenHelper.FitInsideVirtualScreenPoints(_selectionEdit.ViewModel.RecordingAreaPoints.Rect);
			}

			private void CaptureVideo()
			{
				_taskSource?.SetResult(ChoiceResult.Video);
			}

			private void CaptureImage()
			{
				_taskSource?.SetResult(ChoiceResult.Image);
			}

			private void RedoSelection()
			{
				_taskSource?.SetResult(ChoiceResult.Redo);
			}

			private void WindowClosed(object s, System.EventArgs e)
			{
				// TrySetResult, unlike the commands' SetResult, tolerates a close that arrives
				// after the source is already complete.
				_taskSource?.TrySetResult(ChoiceResult.Cancel);
			}
		}
	}
}
