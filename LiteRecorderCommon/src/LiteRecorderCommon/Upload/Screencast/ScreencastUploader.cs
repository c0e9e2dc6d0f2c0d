using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using LiteRecorderInterfaces.Controls;
using LiteRecorderInterop;
using Screencast;
using TechSmith.ExtensibilityFramework.Plugins;
using TechSmith.ExtensibilityFramework.Plugins.Output;
using TechSmith.Win32;
using SnagitLite.Upload;

namespace LiteRecorderCommon.Upload.Screencast
{
    public class ScreencastUploader : UploaderCommon
    {
        private readonly IScreencastOutputProvider _outputProvider;
        private readonly ICapturePluginContext _pluginContext;
        /// <summary>
        /// Events from any other plugin id are ignored by PluginEventHandler.
        /// </summary>
        private const string ScreencastPluginId = "{672CDBDB-0270-4eb9-83EC-216377522D21}";
        /// <summary>
        /// Set when a limit event has ended the running upload with its own completion.
        /// </summary>
        private bool _limitHit;

        // Enum of all the possible Screencast plugin events we have been told to look for.
        private enum PluginEvents
        {
            /// <summary>
            /// The values follow the plugin's EventId numbering starting at 1; reordering these
            /// members changes which ids match.
            /// </summary>
            FreeWarningHit = 1,
            FreeLimitHit,
            ProWarningHit,
            ProLimitHit
        };

        public ScreencastUploader(IScreencastOutputProvider provider, IMessageBox messageBox, ICapturePluginContext capturePluginContext)
        {
            _outputProvider = provider;
            _messageBox = messageBox;
            _pluginContext = capturePluginContext;
            _pluginContext.PluginEvent += PluginEventHandler;
        }

        /// <summary>
        /// Logic to process the screencast plugin event. 
        /// We need to manually show the correct upload limit dialog for the event that has been triggered.
        /// </summary>
        private void PluginEventHandler(object sender, EventArgs args)
        {
            PluginEventArgs pluginEvent = args as PluginEventArgs;
            // The as-cast yields null if any other EventArgs type is passed, which would throw
            // here.
            if (pluginEvent.PluginId  == ScreencastPluginId)
            {
                switch ((PluginEvents)pluginEvent.EventId)
                {
                    // The warning events are deliberately left unhandled; only the hard limits end
                    // the upload.
                    case PluginEvents.FreeLimitHit:
                    case PluginEvents.ProLimitHit:
                        // We have to manually invoke dialog boxes because the screencast plugin has ownership of its own UI thread and will not bring itself to focus.
                        // This results in all the workflow UI being blocked momentarily causing it to flicker and overall just UI jank.
                        // As the decision to block the workflow has come from outside of the UI thread, we need to manually post the upload complete event and then call DoEvents()
                        // to manually let the UI thread catch up with the rest of the app. This will not happen if we let the regular workflow wait for the block to be lifted.
                        // There's no way to tell the plugin that we will be blocking the UI thread, so the work around below allows this dialog to be shown before the UI thread fully blocks.
                        _limitHit = true;
                        _cancelUpload?.Cancel();
                        InvokeUploadComplete(this, new UploadCompleteEventArgs(new UploadResult(UploadResult.UploadCompletion.FailedDueToUploadLimits)));
                        // Pumps queued messages so the completion handlers can render before the
                        // UI thread is blocked.
                        UIMessageProcessor.DoEvents();
                        break;
                }
            }
        }

        // Allows us to manually pump the UI thread in specific occasions where the plugin has ownership of the UI thread and will not bring itself forward.
        public static class UIMessageProcessor
        {
            private static object ExitFrame(object f)
            {
                ((DispatcherFrame) f).Continue = false;
                return null;
            }

            [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            public static void DoEvents()
            {
                      // Now do message processing

                      DispatcherFrame f = new DispatcherFrame();
                      // The Background priority callback runs only after higher priority pending
                      // work, so PushFrame processes messages until the queue drains to that level
                      // and then returns.
                      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), f);
                      Dispatcher.PushFrame(f);
            }
        }

        public override async Task CompleteUploadAsync()
        {
            if (_media == null)
            {
                // StartFileUpload should be called first...
                InvokeUploadComplete(this, new UploadCompleteEventArgs(new UploadResult(UploadResult.UploadCompletion.Failed)));
                return;
            }
            #region Setup options to Output Screencast
            // Outputting several files at a time is possible in the Screencast plugin, although we have not exposed that option yet
            List<FileMetadata> files = new List<FileMetadata> { _media.GetMetadata() };
            #endregion
            #region Perform Upload
            OutputResultInfo result = new OutputResultInfo { Result = OutputResult.Failed};
            _limitHit = false;
            try
            {
                #region Plugin must block on what is supposed to be async method.
                // Create the dontPromptUser preference file. This is a Snagit API thing, this indicates the plugin shouldn't try to prompt the user
                string pluginPreferencePath = _pluginContext.GetPreferencesDirectory(_outputProvider.ScreencastOutput.PluginId, _outputProvider.ScreencastOutput.Id);
                // The file's existence is the signal, so it is created empty and closed
                // immediately; FileMode.Create truncates any existing file.
                var f = new FileStream(Path.Combine(pluginPreferencePath, "dontPromptUser"), FileMode.Create);
                f.Dispose();
                await _outputProvider.ScreencastOutput.TryPrepareOutputAsync(_media.DisplayName, files);
                // Cancellation becomes possible only once preparation has finished.
                CanCancel = true;
                _cancelUpload = new System.Threading.CancellationTokenSource();
                var outputInfo = await _outputProvider.ScreencastOutput.TryOutputAsync(files, this, _cancelUpload.Token);
                // Only the first file's result is considered; an empty list counts as failed.
                result = outputInfo.FirstOrDefault() ?? result;
                #endregion
            }
            catch (OperationCanceledException)
            {
                result.Result = OutputResult.Canceled;
            }
            catch (Exception)
            {
            }
            CanCancel = false;
            // On cancellation, or after a limit event raised it already, no completion event is
            // raised and _media is kept, so the same media can be uploaded again without another
            // StartFileUpload call.
            if (result.Result != OutputResult.Canceled && !_limitHit)
            {
                // Cleared before notifying listeners, so a handler that starts a new upload is not
                // overwritten afterwards.
                _media = null;
                UploadResult r = new UploadResult(
                    result.Result == OutputResult.Success ? UploadResult.UploadCompletion.Success : UploadResult.UploadCompletion.Failed,
                    null, null, result.OutputLocation);
                InvokeUploadComplete(this, new UploadCompleteEventArgs(r));
            }
            #endregion
        }
        public override Task<SetUploadParamsError> UpdateSettingsFromParameters(SnagitLite.Startup.IStartupParams parameters)
        {
            // Nothing to do here...Screencast has its own upload manager, and doesn't need this information
            return Task.FromResult(SetUploadParamsError.None);
        }
    }
}
