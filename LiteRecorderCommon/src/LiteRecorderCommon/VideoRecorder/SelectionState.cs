/*
 * Runs one interactive screen selection and returns it as an awaitable result. GetSelectionAsync
 * gets a provider for the requested type, hooks its cancel and complete events, starts it, and
 * waits on a TaskCompletionSource that either handler completes. Both handlers unhook both events
 * and end the selection before setting the result. The fields are cleared once the await resumes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using RecorderUI.Utilities;
using TechSmith.Win32.ScaleUI;

namespace LiteRecorderCommon.VideoRecorder
{
	public class SelectionState : ISelectionState
	{
		private readonly Selection.ISelectionProviderFactory _selectionFactory;
		private readonly IVirtualScreen _virtualScreen;

		private TaskCompletionSource<SelectionResult> _source;
		private Selection.ISelectionProvider _selection;

		public SelectionState(Selection.ISelectionProviderFactory selectionFactory, IVirtualScreen virtualScreen)
		{
			_selectionFactory = selectionFactory;
			_virtualScreen = virtualScreen;
		}

		public async Task<SelectionResult> GetSelectionAsync(Selection.SelectionType selectionType)
		{
			_source = new TaskCompletionSource<SelectionResult>();

			_selection = _selectionFactory.GetSelectionProvider(selectionType);
			_selection.SelectionCanceled += OnCancel;
			_selection.SelectionCompleted += OnComplete;
			
			_selection.StartSelection();
			var result = await _source.Task;
			_selection = null;
			_source = null;
			return result;
		}

		private void OnCancel(object sender, EventArgs args)
		{
			_selection.SelectionCompleted -= OnComplete;
			_selection.SelectionCanceled -= OnCancel;
			_selection.EndSelection();
			_source.SetResult(new SelectionResult {Canceled = true});
		}

		private void OnComplete(object sender, Selection.SelectionEventArgs args)
		{
			_selection.SelectionCompleted -= OnComplete;
			_selection.SelectionCanceled -= OnCancel;
			_selection.EndSelection();
			var selection = args?.Selection ?? Rect.Empty;
			// Coordinates and sizes are truncated to whole numbers: an X of 10.7 becomes 10 and a
			// width of 99.9 becomes 99.
			selection = new Rect((int)selection.X, (int)selection.Y, (int)selection.Width, (int)selection.Height);
			// IsWindow is true when the completed selection carries a nonzero window handle.
			_source.SetResult(new SelectionResult { Selection = selection, IsFullscreen = args.IsFullscreen, IsWindow = args.WindowHandle != IntPtr.Zero });
		}
	}
}
