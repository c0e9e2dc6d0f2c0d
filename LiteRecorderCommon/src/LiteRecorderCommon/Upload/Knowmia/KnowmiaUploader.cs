using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Knowmia.Uploader;
using LiteRecorderCommon.DestinationPicker;
using SnagitLite.Settings;
using SnagitLite.Startup;
using SnagitLite.Upload;
using TechSmith.ExtensibilityFramework.Plugins;
using TechSmith.ExtensibilityFramework.Plugins.Output;

namespace LiteRecorderCommon.Upload.Knowmia
{
    /// <summary>
    /// Uploads to the Knowmia location saved in the settings, when the account is entitled to it
    /// (otherwise the upload fails, as the server would refuse it). Knowmia can be cancelled only
    /// before the file is handed to the plugin.
    /// </summary>
    public class KnowmiaUploader : UploaderCommon
    {
        private const string LocationIdParam = "locationId";
        private const string LocationNameParam = "locationName";

        private readonly IKnowmiaOutputProvider _outputProvider;
        private readonly ISettings _settings;
        private readonly IEntitlementsProvider _entitlements;

        public KnowmiaUploader(IKnowmiaOutputProvider provider, IMessageBox messageBox, ISettings settings, IEntitlementsProvider entitlements)
        {
            _outputProvider = provider;
            _messageBox = messageBox;
            _settings = settings;
            _entitlements = entitlements;
        }

        public override async Task CompleteUploadAsync()
        {
            if (_media == null)
            {
                // StartFileUpload should be called first...
                InvokeUploadComplete(this, new UploadCompleteEventArgs(new UploadResult(UploadResult.UploadCompletion.Failed)));
                return;
            }

            List<FileMetadata> files = new List<FileMetadata> { _media.GetMetadata() };
            OutputResultInfo result = null;
            try
            {
                _cancelUpload = new CancellationTokenSource();
                CanCancel = true;
                await _outputProvider.KnowmiaOutput.TryPrepareOutputAsync(_media.DisplayName, files);
                if (_cancelUpload.IsCancellationRequested)
                {
                    // Cancelled before the upload began: like Screencast, no completion is raised
                    // and the media is kept.
                    CanCancel = false;
                    return;
                }

                CanCancel = false;
                var location = _settings.Get<Location>(Setting.UploadLocation);
                if (_entitlements.LastLocations().Contains(location))
                {
                    var outputInfo = await _outputProvider.KnowmiaOutput.TryOutputAsync(location, files, this, CancellationToken.None);
                    result = outputInfo.FirstOrDefault();
                }
            }
            catch (Exception)
            {
            }

            CanCancel = false;
            _media = null;
            UploadResult r = new UploadResult(
                result?.Result == OutputResult.Success ? UploadResult.UploadCompletion.Success : UploadResult.UploadCompletion.Failed,
                null, null, result?.OutputLocation);
            InvokeUploadComplete(this, new UploadCompleteEventArgs(r));
        }

        /// <summary>
        /// A Knowmia link in the browser names the location to upload to; the location still has
        /// to be one the account is entitled to when the destination is checked.
        /// </summary>
        public override Task<SetUploadParamsError> UpdateSettingsFromParameters(IStartupParams parameters)
        {
            string id = parameters.GetUploadParamByKey(LocationIdParam);
            string name = parameters.GetUploadParamByKey(LocationNameParam);
            if (string.IsNullOrEmpty(id))
            {
                return Task.FromResult(string.IsNullOrEmpty(name) ? SetUploadParamsError.None : SetUploadParamsError.InvalidParam);
            }

            _settings.Set(Setting.UploadLocation, new Location { Id = id, DisplayName = name ?? id });
            _settings.Set(Setting.UploadMode, UploadMode.Knowmia);
            return Task.FromResult(SetUploadParamsError.None);
        }
    }
}
