/*
 * Wraps a selection view model whose drag commands hide and reshow the hud window and raise
 * started and finished events for an owner. StartEditingPoints must run first: it stores the
 * recording and hud windows, loads the saved rectangle and desktop image into the view model,
 * binds the recording window to it and shows it. Until then the drag handlers find no windows and
 * only raise the events.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using LiteRecorderCommon.Utilities;
using RecorderUI;
using RecorderUI.Utilities;
using WPFCommonControls.ViewModels;
using WPFCommonViewModel.Command;

namespace LiteRecorderCommon.VideoRecorder
{
    internal class ScreenSelectionEditor
    {
        /// <summary>
        /// Created once in the constructor. The owner configures it through ViewModel, so values it
        /// sets there replace these defaults.
        /// </summary>
        protected readonly ConfirmSelectionViewModel _vm;
        private IRecordingWindow _window;
        private IHudWindow _hudWindow;

        public event EventHandler DragResizeStarted;

        public event EventHandler DragResizeFinished;

        public ScreenSelectionEditor()
        {
            _vm = new ConfirmSelectionViewModel
                      {
                          SelectionMaxSizePixels = new Size(99999, 99999),
                          DragResizeStartedCommand = new RelayCommand(this.DragResizeBegin),
                          DragResizeCompletedCommand = new RelayCommand<Rect>(this.DragResizeEnd),
                          SnapToEvenDimensions = false,
                          EnableVideoScalingRestrictions = false,
                      };
        }

        public ConfirmSelectionViewModel ViewModel
        {
            get { return _vm; }
        }

        private void DragResizeBegin()
        {
            // The hud is hidden while dragging and shown again when the drag ends, before
            // listeners are told.
            _hudWindow?.Hide();
            this.DragResizeStarted?.Invoke(this, EventArgs.Empty);
        }

        private void DragResizeEnd(Rect selection)
        {
            // The hud is placed against the view model's current rectangle before
            // DragResizeFinished is raised, so handlers that reshow windows run after it.
            _hudWindow?.Show(_vm.RecordingAreaPoints, _window?.GetWindow());
            this.DragResizeFinished?.Invoke(this, EventArgs.Empty);
        }

        public void StartEditingPoints(
            Rect selectionPoints,
            IRecordingWindow recordingWindow,
            IHudWindow hudWindow,
            BitmapSource desktopImage)
        {
            _window = recordingWindow;
            _hudWindow = hudWindow;
            // Each call replaces the rectangle view model, so code holding an earlier
            // RecordingAreaPoints instance does not see later edits.
            _vm.RecordingAreaPoints = new RectangleViewModel(selectionPoints);
            _vm.DesktopBitmapSource = desktopImage;
            // Cancelling closes the recording window, which its owner treats as cancelling the
            // whole state.
            _vm.CancelSelectionCommand = new RelayCommand(() => { recordingWindow?.Close(); });
            // Set before Show, since WPF only allows changing transparency before the window is
            // shown.
            recordingWindow.AllowsTransparency = false;                
            recordingWindow.DataContext = _vm;
            recordingWindow.Show();
        }
    }
}
