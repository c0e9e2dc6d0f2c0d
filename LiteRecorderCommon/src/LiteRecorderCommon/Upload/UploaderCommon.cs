using System;
using System.Threading;
using System.Threading.Tasks;
using SnagitLite.Startup;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// Common shared functionality for Tusitala and Screencast Uploaders
    /// </summary>
    public abstract class UploaderCommon : IUploader, TechSmith.ExtensibilityFramework.Plugins.Output.IOutputListener
    {
        protected IUploadable _media;
        protected IMessageBox _messageBox;
        /// <summary>
        /// Determines whether or not an upload can be canceled
        /// Screencast can cancel after the upload has been accepted by the plugin - it can open the Projects pannel at any
        /// point, where as Tusitala can only cancel before the async call to StartFileUpload. 
        /// </summary>
        protected bool _canCancel;
        #region Implementation of IUploader
        public event EventHandler CanCancelChanged;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<UploadCompleteEventArgs> UploadComplete;
        public void InvokeUploadComplete(object sender, UploadCompleteEventArgs args)
        {
            UploadComplete?.Invoke(sender, args);
        }
        public bool CanCancel 
        { 
            get => _canCancel; 
            protected set 
            { 
                _canCancel = value; 
                // Raised on every assignment, even when the value has not changed.
                CanCancelChanged?.Invoke(this, EventArgs.Empty); 
            } 
        }
        protected CancellationTokenSource _cancelUpload;
        /// <param name="discardMedia">true also forgets the media given to StartFileUpload</param>
        public Task CancelAsync(bool discardMedia)
        {
            // Before an upload creates the token source this does nothing; cancellation is
            // cooperative and depends on the plugin observing the token.
            _cancelUpload?.Cancel();
            if (discardMedia)
            {
                _media = null;
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Cancels the running CompleteUploadAsync; its media is kept for a retry.
        /// </summary>
        public Task CancelCompleteAsync() => CancelAsync(false);
        public bool SupportsImages => true;
        /// <summary>
        /// Only stores the media; the actual work happens in CompleteUploadAsync, which fails
        /// immediately if this was not called first.
        /// </summary>
        public void StartFileUpload(IUploadable media)
        {
            _media = media;
        }
        public abstract Task CompleteUploadAsync();
        public abstract Task<SetUploadParamsError> UpdateSettingsFromParameters(IStartupParams parameters);
        public void ReportOutputProgress(int progress, int fileIndex)
        {
            // Plugin progress is scaled into 0-90, e.g. 50 becomes 45, leaving headroom below 100
            // for the completion step. fileIndex is ignored.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs((int) (progress * .9)));
        }
        #endregion
    }
}
