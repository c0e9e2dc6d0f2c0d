using System;
using System.Threading.Tasks;
using SnagitLite.Startup;

namespace LiteRecorderCommon.Upload
{
    /// <summary>
    /// Uploads one capture to a destination. StartFileUpload hands over the media,
    /// CompleteUploadAsync uploads it and ends with UploadComplete, unless it is cancelled.
    /// </summary>
    public interface IUploader
    {
        event EventHandler CanCancelChanged;
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        event EventHandler<UploadCompleteEventArgs> UploadComplete;

        bool CanCancel { get; }
        bool SupportsImages { get; }

        void StartFileUpload(IUploadable media);
        Task CompleteUploadAsync();

        /// <param name="discardMedia">true also forgets the media given to StartFileUpload</param>
        Task CancelAsync(bool discardMedia);
        Task CancelCompleteAsync();

        Task<SetUploadParamsError> UpdateSettingsFromParameters(IStartupParams parameters);
    }
}
