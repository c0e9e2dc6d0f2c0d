/*
 * Exercises the capture steps without real screens or windows. SelectionState runs with a
 * selection provider the test drives by hand, and RecordingLimitsHelper runs against fixed
 * virtual-screen sizes. RecordingDialog runs over a RecordingViewModel, VideoPreviewController
 * runs with queued preview answers, and DelayedAction runs on a timer the test fires. Each awaited
 * step here is expected to complete synchronously, which Done checks.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using LiteRecorderCommon.Utilities;
using LiteRecorderCommon.VideoRecorder;
using RecorderUI;
using RecorderUI.Utilities;
using Selection;
using SnagitLite.Utilities;
using Xunit;

namespace LiteRecorder.Tests.Video
{
    /// <summary>
    /// The steps of a capture around the recorder: area selection, the area's limits, the dialog
    /// over the recording, and the preview's hand-over to the upload.
    /// </summary>
    public class CaptureStepTests
    {
        /// <summary>The result of a step that completes at once here.</summary>
        static T Done<T>(Task<T> task)
        {
            // A step still pending here would mean it waits on something the test never supplies.
            Assert.True(task.IsCompleted);
            return task.Result;
        }

        [Fact]
        public void SelectionGivesTheChosenAreaInWholePixels()
        {
            var provider = new FakeSelectionProvider();
            var state = new SelectionState(new FakeSelectionFactory(provider), null);

            // The factory records the requested type, and GetSelectionAsync must start the
            // provider before it returns.
            var pending = state.GetSelectionAsync(SelectionType.Fullscreen);
            Assert.Equal(SelectionType.Fullscreen, provider.Type);
            Assert.True(provider.Started);
            provider.Complete(new SelectionEventArgs(new Rect(10.7, 20.2, 640.9, 480.5), true, IntPtr.Zero));

            var result = Done(pending);
            Assert.False(result.Canceled);
            // Each value is cut down to a whole pixel: 10.7 becomes 10, 20.2 becomes 20, 640.9
            // becomes 640 and 480.5 becomes 480.
            Assert.Equal(new Rect(10, 20, 640, 480), result.Selection);
            Assert.True(result.IsFullscreen);
            Assert.False(result.IsWindow);
            Assert.True(provider.Ended);

            // A cancelled selection reports Canceled, and the ended provider raises nothing more.
            pending = state.GetSelectionAsync(SelectionType.Fullscreen);
            provider.Cancel();
            Assert.True(Done(pending).Canceled);
            // HasListeners is false, so the state unsubscribed from both events on cancel.
            Assert.False(provider.HasListeners);
        }

        [Fact]
        public void RecordingAreaIsKeptWithinTheLimitsAndEven()
        {
            var limits = new RecordingLimitsHelper(new FakeScreen(new Rect(0, 0, 7680, 4320)));

            // A 10 by 10 area grows to the 64 by 64 minimum and keeps its corner.
            Assert.Equal(new Rect(100, 100, 64, 64), limits.ApplyRecordingConstraintsPixels(new Rect(100, 100, 10, 10)));
            // Odd sizes are raised to even: 641 by 479 becomes 642 by 480.
            Assert.Equal(new Rect(0, 0, 642, 480), limits.ApplyRecordingConstraintsPixels(new Rect(0, 0, 641, 479)));
            // On a 7680 by 4320 screen, a 5000 by 3000 area is capped at 3840 by 2160.
            Assert.Equal(new Rect(0, 0, 3840, 2160), limits.ApplyRecordingConstraintsPixels(new Rect(0, 0, 5000, 3000)));
            // A tall area gets a wider minimum, in proportion to its height.
            Assert.Equal(new Rect(0, 0, 128, 2160), limits.ApplyRecordingConstraintsPixels(new Rect(0, 0, 10, 2160)));
        }

        [Fact]
        public void RecordingAreaIsCutOrMovedAtTheScreenEdge()
        {
            var limits = new RecordingLimitsHelper(new FakeScreen(new Rect(0, 0, 1920, 1080)));

            // From x 1800, the 1920-wide screen leaves 120 pixels, so the width is cut from 400 to
            // 120 and the rest of the area is kept.
            Assert.Equal(new Rect(1800, 100, 120, 300), limits.ApplyRecordingConstraintsPixels(new Rect(1800, 100, 400, 300)));
            // Cutting below the minimum moves the area inside the edge at the minimum size instead.
            Assert.Equal(new Rect(1856, 1016, 64, 64), limits.ApplyRecordingConstraintsPixels(new Rect(1900, 1050, 200, 200)));
        }

        [Fact]
        public void RecordingDialogAnswersWithTheButtonChosenOrIsCancelledFromOutside()
        {
            var dialog = new RecordingDialog();
            var recording = new RecordingViewModel();
            dialog.Cancel(); // no dialog shown yet: nothing happens

            var answer = dialog.ShowDialogAsync(new RecordingDialogOptions { Title = "t", Message = "m", ConfirmText = "Stop" }, recording);
            Assert.Equal("t", recording.Dialog.DialogTitle);
            // Button 1 is the confirm button, and it carries ConfirmText.
            Assert.Equal("Stop", recording.Dialog.Buttons[1].Content);
            recording.Dialog.Buttons[1].Command.Execute(null);
            Assert.Equal(DialogResult.Confirm, Done(answer));
            // Answering clears the dialog from the view model.
            Assert.Null(recording.Dialog);

            // A suspend dismisses the open dialog as if Resume was chosen.
            answer = dialog.ShowDialogAsync(new RecordingDialogOptions(), recording);
            dialog.Cancel();
            Assert.Equal(DialogResult.Cancel, Done(answer));
            Assert.Null(recording.Dialog);
        }

        [Fact]
        public void PreviewKeepsTheFileUnlessItWasUploaded()
        {
            var dir = Path.Combine(Path.GetTempPath(), "VideoTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var path = Path.Combine(dir, "queued.mp4");
                File.WriteAllText(path, "video");
                var preview = new FakePreview();
                var upload = new FakeUpload();
                // The same preview and upload objects serve all three showings, and each showing
                // takes one queued answer.
                var controller = new VideoPreviewController(() => preview, () => upload, new FileWrapper());

                // Delete comes back without an upload (the preview state deletes).
                preview.Answers.Enqueue(PreviewResult.Cancel);
                Assert.Equal(PreviewResult.Cancel, Done(controller.ShowVideoPreviewAsync(path)));
                Assert.Equal(0, upload.Calls);
                Assert.True(File.Exists(path));

                // An upload later chosen while uploading keeps the file queued.
                preview.Answers.Enqueue(PreviewResult.Upload);
                upload.Status = UploadStatus.UploadLater;
                // UploadLater turns the Upload answer into DeferUpload for the caller.
                Assert.Equal(PreviewResult.DeferUpload, Done(controller.ShowVideoPreviewAsync(path)));
                Assert.True(File.Exists(path));

                preview.Answers.Enqueue(PreviewResult.Upload);
                upload.Status = UploadStatus.Succeeded;
                Assert.Equal(PreviewResult.Upload, Done(controller.ShowVideoPreviewAsync(path)));
                Assert.Equal(path, upload.Uploaded);
                // Only after a succeeded upload of this exact path does the controller delete the
                // file.
                Assert.False(File.Exists(path));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ACancelledDelayedActionDoesNotRunWithTheNextDelay()
        {
            // Unlike the FakeTimer in the update tests, this one can be fired by hand.
            var timer = new LiteRecorder.Tests.VideoPlayerControls.FakeTimer();
            var delayed = new DelayedAction(timer);
            var ran = "";
            Assert.True(delayed.PerformActionAfterDelay(() => ran += "cancelled", TimeSpan.FromSeconds(1)));
            // Cancelling must drop the first action, not only stop the timer, or the next tick
            // would run it too.
            delayed.CancelAction();

            Assert.True(delayed.PerformActionAfterDelay(() => ran += "shown", TimeSpan.FromSeconds(1)));
            timer.Fire();
            Assert.Equal("shown", ran);
            // The timer is stopped after running, so the action runs once.
            Assert.False(timer.IsEnabled);
        }

        class FakeSelectionProvider : ISelectionProvider
        {
            public SelectionType Type;
            public bool Started, Ended;
            public event EventHandler SelectionCanceled;
            public event EventHandler<SelectionEventArgs> SelectionCompleted;
            /// <summary>
            /// Lets the test see whether anyone is still subscribed after the selection ends.
            /// </summary>
            public bool HasListeners => SelectionCanceled != null || SelectionCompleted != null;
            public void StartSelection() => Started = true;
            public void EndSelection() => Ended = true;
            public void Complete(SelectionEventArgs args) => SelectionCompleted?.Invoke(this, args);
            public void Cancel() => SelectionCanceled?.Invoke(this, EventArgs.Empty);
        }

        class FakeSelectionFactory : ISelectionProviderFactory
        {
            readonly FakeSelectionProvider _provider;
            public FakeSelectionFactory(FakeSelectionProvider provider) => _provider = provider;

            public ISelectionProvider GetSelectionProvider(SelectionType selectionType)
            {
                // One provider is handed out for every type, and the last type is kept for the
                // test to check.
                _provider.Type = selectionType;
                return _provider;
            }
        }

        class FakeScreen : IVirtualScreen
        {
            readonly Rect _rect;
            public FakeScreen(Rect rect) => _rect = rect;
            public Rect GetRect() => _rect;
        }
    }
}
