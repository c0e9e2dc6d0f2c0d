/*
 * Drives ScreencastUploader through UploadRig and checks each outcome. A normal upload copies the
 * recording and completes once with a link. A cancel requested during progress raises no
 * completion, and a later CompleteUploadAsync can still succeed. A limit event from the plugin
 * ends the upload as FailedDueToUploadLimits. An unreadable file, or an output that returns no
 * results, completes once as failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LiteRecorderCommon.Upload;
using LiteRecorderCommon.Upload.Screencast;
using SnagitLite.Upload;
using TechSmith.ExtensibilityFramework;
using TechSmith.ExtensibilityFramework.Plugins;
using TechSmith.ExtensibilityFramework.Plugins.Output;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace LiteRecorder.Tests.Upload
{
    public class ScreencastUploadTests
    {
        /// <summary>
        /// One million bytes is enough for the copy to report more than three progress steps.
        /// </summary>
        const int Size = 1_000_000;

        [Fact]
        public async Task A_recording_is_uploaded_with_progress_and_completes_once_with_the_link()
        {
            using (var rig = new UploadRig())
            {
                var path = rig.Recording(Size);

                await rig.UploadAsync<ScreencastUploader>(path);

                var done = Assert.Single(rig.Completions);
                Assert.True(done.Success);
                var copy = Assert.Single(rig.UploadedFiles);
                Assert.Equal(new Uri(copy).AbsoluteUri, done.LinkToContent);
                // The copy keeps the recording's file name.
                Assert.Equal("capture.mp4", Path.GetFileName(copy));
                Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(copy));
                // The plugin is told not to prompt, in the preferences folder the app's context gives.
                Assert.True(File.Exists(Path.Combine(rig.Folder, "dontPromptUser")));
                // Plugin progress 0-100 arrives as 0-90, rising.
                Assert.True(rig.Progress.Count > 3);
                // Comparing the list with its sorted form checks that progress never goes down.
                Assert.Equal(rig.Progress.OrderBy(p => p), rig.Progress);
                Assert.Equal(90, rig.Progress.Last());
            }
        }

        [Fact]
        public async Task Cancel_stops_the_copy_raises_no_completion_and_keeps_the_media_for_a_retry()
        {
            using (var rig = new UploadRig())
            {
                var path = rig.Recording(Size);
                // Progress events can arrive more than once, so the counter lets only the first
                // one cancel.
                int cancels = 0;

                // The progress bar's Cancel reaches the uploader as CancelCompleteAsync.
                var uploader = await rig.UploadAsync<ScreencastUploader>(path,
                    u => { if (Interlocked.Increment(ref cancels) == 1) u.CancelCompleteAsync(); });

                Assert.Empty(rig.Completions);
                Assert.Empty(rig.UploadedFiles);
                // Once cancelled, the uploader reports that it can no longer be cancelled.
                Assert.False(uploader.CanCancel);

                // The media was kept, so completing again uploads it and raises the single
                // completion.
                await uploader.CompleteUploadAsync();
                Assert.True(Assert.Single(rig.Completions).Success);
            }
        }

        [Fact]
        public async Task An_upload_limit_event_from_the_plugin_ends_the_upload_with_one_completion()
        {
            using (var rig = new UploadRig())
            {
                var path = rig.Recording(Size);
                int events = 0;

                // The plugin reports through the context it resolves from the host (2 = FreeLimitHit).
                await rig.UploadAsync<ScreencastUploader>(path, u =>
                {
                    // As with cancel, only the first progress event raises the limit event.
                    if (Interlocked.Increment(ref events) == 1)
                        rig.Container.Resolve<IAppContextProvider>().GetContext<IPluginContext>()
                            .TrackPluginEvent(Screencast.ScreencastPlugin.PluginId, 2);
                });

                var done = Assert.Single(rig.Completions);
                Assert.False(done.Success);
                // The limit event maps to the FailedDueToUploadLimits completion, and no copy is
                // made.
                Assert.Equal(UploadResult.UploadCompletion.FailedDueToUploadLimits, done.Result.Completion);
                Assert.Empty(rig.UploadedFiles);
            }
        }

        [Fact]
        public async Task A_failing_output_completes_once_as_failed_without_a_link()
        {
            // The file cannot be read: the plugin reports Failed.
            using (var rig = new UploadRig())
            {
                await rig.UploadAsync<ScreencastUploader>(Path.Combine(rig.Folder, "missing.mp4"));

                var done = Assert.Single(rig.Completions);
                Assert.False(done.Success);
                Assert.Null(done.LinkToContent);
            }

            // The plugin answers with no result at all.
            using (var rig = new UploadRig())
            {
                // This registration replaces the rig's IScreencastOutputProvider before any
                // uploader is resolved.
                rig.Container.RegisterInstance<IScreencastOutputProvider>(new SilentOutput());

                // A ten-byte recording is enough here, since SilentOutput reads nothing.
                await rig.UploadAsync<ScreencastUploader>(rig.Recording(10));

                Assert.False(Assert.Single(rig.Completions).Success);
            }
        }

        /// <summary>
        /// An output under the plugin's id that prepares nothing and returns an empty result list.
        /// </summary>
        sealed class SilentOutput : TechSmithOutput, IScreencastOutputProvider
        {
            /// <summary>
            /// It is its own output, so the provider and the output are one object.
            /// </summary>
            public TechSmithOutput ScreencastOutput => this;
            public override string PluginId => Screencast.ScreencastPlugin.PluginId;
            public override string Id => "Silent";
            public override Task TryPrepareOutputAsync(string displayName, List<FileMetadata> files) => Task.CompletedTask;
            public override Task<IEnumerable<OutputResultInfo>> TryOutputAsync(List<FileMetadata> files, IOutputListener listener, CancellationToken cancellationToken)
                => Task.FromResult(Enumerable.Empty<OutputResultInfo>());
        }
    }
}
