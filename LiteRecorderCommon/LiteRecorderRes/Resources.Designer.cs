namespace LiteRecorderRes {

    /// <summary>
    ///   Strongly typed access to the strings of Resources.resx, written by hand in the form the
    ///   resx code generator gives, since the SDK does not run that generator on every platform.
    /// </summary>
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("LiteRecorderRes.Resources", typeof(Resources).Assembly));

        public static string BoundsErrorMessage => ResourceManager.GetString(nameof(BoundsErrorMessage));
        public static string BoundsErrorTitle => ResourceManager.GetString(nameof(BoundsErrorTitle));
        public static string CamDisableTooltip => ResourceManager.GetString(nameof(CamDisableTooltip));
        public static string CamEnableTooltip => ResourceManager.GetString(nameof(CamEnableTooltip));
        public static string Cancel => ResourceManager.GetString(nameof(Cancel));
        public static string CancelRecordingDialogText => ResourceManager.GetString(nameof(CancelRecordingDialogText));
        public static string CancelRecordingDialogTitle => ResourceManager.GetString(nameof(CancelRecordingDialogTitle));
        public static string CaptureCopiedMessage => ResourceManager.GetString(nameof(CaptureCopiedMessage));
        public static string CaptureCopiedTitle => ResourceManager.GetString(nameof(CaptureCopiedTitle));
        public static string CaptureCopyFailedMessage => ResourceManager.GetString(nameof(CaptureCopyFailedMessage));
        public static string CaptureCopyFailedTitle => ResourceManager.GetString(nameof(CaptureCopyFailedTitle));
        public static string CaptureInProgressMessage => ResourceManager.GetString(nameof(CaptureInProgressMessage));
        public static string CaptureInProgressTitle => ResourceManager.GetString(nameof(CaptureInProgressTitle));
        public static string CaptureSaveFailedMessage => ResourceManager.GetString(nameof(CaptureSaveFailedMessage));
        public static string CaptureSaveFailedTitle => ResourceManager.GetString(nameof(CaptureSaveFailedTitle));
        public static string CaptureSavedMessage => ResourceManager.GetString(nameof(CaptureSavedMessage));
        public static string CaptureSavedTitle => ResourceManager.GetString(nameof(CaptureSavedTitle));
        public static string Close => ResourceManager.GetString(nameof(Close));
        public static string ClosePreview => ResourceManager.GetString(nameof(ClosePreview));
        public static string ClosePreviewNo => ResourceManager.GetString(nameof(ClosePreviewNo));
        public static string ClosePreviewText => ResourceManager.GetString(nameof(ClosePreviewText));
        public static string ClosePreviewTitle => ResourceManager.GetString(nameof(ClosePreviewTitle));
        public static string ClosePreviewYes => ResourceManager.GetString(nameof(ClosePreviewYes));
        public static string ContinueEditing => ResourceManager.GetString(nameof(ContinueEditing));
        public static string DeleteAllMessage => ResourceManager.GetString(nameof(DeleteAllMessage));
        public static string DeleteAllMessageSingular => ResourceManager.GetString(nameof(DeleteAllMessageSingular));
        public static string DeleteAllTitle => ResourceManager.GetString(nameof(DeleteAllTitle));
        public static string DeleteCapture => ResourceManager.GetString(nameof(DeleteCapture));
        public static string DeleteCaptureMessage => ResourceManager.GetString(nameof(DeleteCaptureMessage));
        public static string DeleteCaptureNo => ResourceManager.GetString(nameof(DeleteCaptureNo));
        public static string DeleteCaptureText => ResourceManager.GetString(nameof(DeleteCaptureText));
        public static string DeleteCaptureTitle => ResourceManager.GetString(nameof(DeleteCaptureTitle));
        public static string DeleteCaptureYes => ResourceManager.GetString(nameof(DeleteCaptureYes));
        public static string DeleteCaptures => ResourceManager.GetString(nameof(DeleteCaptures));
        public static string ExitApp => ResourceManager.GetString(nameof(ExitApp));
        public static string ExitCapture => ResourceManager.GetString(nameof(ExitCapture));
        public static string FinishedUploadingMessageNoCallback => ResourceManager.GetString(nameof(FinishedUploadingMessageNoCallback));
        public static string FinishedUploadingTitle => ResourceManager.GetString(nameof(FinishedUploadingTitle));
        public static string HotkeyInUseMessage => ResourceManager.GetString(nameof(HotkeyInUseMessage));
        public static string HotkeyInUseTitle => ResourceManager.GetString(nameof(HotkeyInUseTitle));
        public static string LowDiskSpaceErrorMessage => ResourceManager.GetString(nameof(LowDiskSpaceErrorMessage));
        public static string LowDiskSpaceTitle => ResourceManager.GetString(nameof(LowDiskSpaceTitle));
        public static string LowDiskSpaceWarningMessage => ResourceManager.GetString(nameof(LowDiskSpaceWarningMessage));
        public static string MicRemovedNotificationMessage => ResourceManager.GetString(nameof(MicRemovedNotificationMessage));
        public static string MicRemovedNotificationTitle => ResourceManager.GetString(nameof(MicRemovedNotificationTitle));
        public static string MicrophoneMuteTooltip => ResourceManager.GetString(nameof(MicrophoneMuteTooltip));
        public static string MicrophoneUnmuteTooltip => ResourceManager.GetString(nameof(MicrophoneUnmuteTooltip));
        public static string MissingAudioSamples => ResourceManager.GetString(nameof(MissingAudioSamples));
        public static string MissingMultipleSamples => ResourceManager.GetString(nameof(MissingMultipleSamples));
        public static string MissingScreenSamples => ResourceManager.GetString(nameof(MissingScreenSamples));
        public static string No => ResourceManager.GetString(nameof(No));
        public static string NoCamera => ResourceManager.GetString(nameof(NoCamera));
        public static string NoMicrophone => ResourceManager.GetString(nameof(NoMicrophone));
        public static string OK => ResourceManager.GetString(nameof(OK));
        public static string ObsaDexCapture => ResourceManager.GetString(nameof(ObsaDexCapture));
        public static string PlaybackErrorInvalidDimensionsText => ResourceManager.GetString(nameof(PlaybackErrorInvalidDimensionsText));
        public static string PlaybackErrorInvalidMedia => ResourceManager.GetString(nameof(PlaybackErrorInvalidMedia));
        public static string PlaybackErrorInvalidMediaTitle => ResourceManager.GetString(nameof(PlaybackErrorInvalidMediaTitle));
        public static string PlaybackErrorTitle => ResourceManager.GetString(nameof(PlaybackErrorTitle));
        public static string PlaybackErrorUnknownText => ResourceManager.GetString(nameof(PlaybackErrorUnknownText));
        public static string ProcessingMessage => ResourceManager.GetString(nameof(ProcessingMessage));
        public static string ProcessingTitle => ResourceManager.GetString(nameof(ProcessingTitle));
        public static string ProductName => ResourceManager.GetString(nameof(ProductName));
        public static string RecordingFailedAudioConversion => ResourceManager.GetString(nameof(RecordingFailedAudioConversion));
        public static string RecordingFailedDevice => ResourceManager.GetString(nameof(RecordingFailedDevice));
        public static string RecordingFailedGenericTitle => ResourceManager.GetString(nameof(RecordingFailedGenericTitle));
        public static string RecordingFailedInvalidAudioFormat => ResourceManager.GetString(nameof(RecordingFailedInvalidAudioFormat));
        public static string RecordingFailedInvalidDimensions => ResourceManager.GetString(nameof(RecordingFailedInvalidDimensions));
        public static string RecordingFailedInvalidFileLocation => ResourceManager.GetString(nameof(RecordingFailedInvalidFileLocation));
        public static string RecordingFailedInvalidFileLocationTitle => ResourceManager.GetString(nameof(RecordingFailedInvalidFileLocationTitle));
        public static string RecordingFailedInvalidState => ResourceManager.GetString(nameof(RecordingFailedInvalidState));
        public static string RecordingFailedLowDiskSpace => ResourceManager.GetString(nameof(RecordingFailedLowDiskSpace));
        public static string RecordingFailedOutOfMemory => ResourceManager.GetString(nameof(RecordingFailedOutOfMemory));
        public static string RecordingFailedRendering => ResourceManager.GetString(nameof(RecordingFailedRendering));
        public static string RecordingFailedResourceAllocation => ResourceManager.GetString(nameof(RecordingFailedResourceAllocation));
        public static string RecordingFailedSystemAudioFailed => ResourceManager.GetString(nameof(RecordingFailedSystemAudioFailed));
        public static string RecordingFailedUnableToStartTitle => ResourceManager.GetString(nameof(RecordingFailedUnableToStartTitle));
        public static string RecordingFailedUnknown => ResourceManager.GetString(nameof(RecordingFailedUnknown));
        public static string RecordingFailedUnresponsiveStreamWebcam => ResourceManager.GetString(nameof(RecordingFailedUnresponsiveStreamWebcam));
        public static string RecordingStoppedGenericTitle => ResourceManager.GetString(nameof(RecordingStoppedGenericTitle));
        public static string RecordingStoppedSystemSuspended => ResourceManager.GetString(nameof(RecordingStoppedSystemSuspended));
        public static string Recover => ResourceManager.GetString(nameof(Recover));
        public static string RecoverDelete => ResourceManager.GetString(nameof(RecoverDelete));
        public static string RecoverFailedMessage => ResourceManager.GetString(nameof(RecoverFailedMessage));
        public static string RecoverFailedTitle => ResourceManager.GetString(nameof(RecoverFailedTitle));
        public static string RecoverRecordingMessage => ResourceManager.GetString(nameof(RecoverRecordingMessage));
        public static string RecoverRecordingTitle => ResourceManager.GetString(nameof(RecoverRecordingTitle));
        public static string RestartRecordingDialogText => ResourceManager.GetString(nameof(RestartRecordingDialogText));
        public static string RestartRecordingDialogTitle => ResourceManager.GetString(nameof(RestartRecordingDialogTitle));
        public static string Resume => ResourceManager.GetString(nameof(Resume));
        public static string ResumeCapture => ResourceManager.GetString(nameof(ResumeCapture));
        public static string Retry => ResourceManager.GetString(nameof(Retry));
        public static string RunInBackground => ResourceManager.GetString(nameof(RunInBackground));
        public static string RunInBackgroundMessage => ResourceManager.GetString(nameof(RunInBackgroundMessage));
        public static string RunInBackgroundNotification => ResourceManager.GetString(nameof(RunInBackgroundNotification));
        public static string RunInBackgroundNotificationTitle => ResourceManager.GetString(nameof(RunInBackgroundNotificationTitle));
        public static string RunInBackgroundTitle => ResourceManager.GetString(nameof(RunInBackgroundTitle));
        public static string SaveVideoAs => ResourceManager.GetString(nameof(SaveVideoAs));
        public static string Screencast => ResourceManager.GetString(nameof(Screencast));
        public static string SettingsLoadErrorMessage => ResourceManager.GetString(nameof(SettingsLoadErrorMessage));
        public static string SettingsLoadErrorTitle => ResourceManager.GetString(nameof(SettingsLoadErrorTitle));
        public static string ShowCaptureWindowMenuHeader => ResourceManager.GetString(nameof(ShowCaptureWindowMenuHeader));
        public static string ShowInProgress => ResourceManager.GetString(nameof(ShowInProgress));
        public static string SignInFailedMessage => ResourceManager.GetString(nameof(SignInFailedMessage));
        public static string SignInFailedTitle => ResourceManager.GetString(nameof(SignInFailedTitle));
        public static string SignOut => ResourceManager.GetString(nameof(SignOut));
        public static string SignOutMessage => ResourceManager.GetString(nameof(SignOutMessage));
        public static string StartCaptureMenuHeader => ResourceManager.GetString(nameof(StartCaptureMenuHeader));
        public static string StartOver => ResourceManager.GetString(nameof(StartOver));
        public static string SystemAudioMuteTooltip => ResourceManager.GetString(nameof(SystemAudioMuteTooltip));
        public static string SystemAudioUnmuteTooltip => ResourceManager.GetString(nameof(SystemAudioUnmuteTooltip));
        public static string UpdateAvailableMessage => ResourceManager.GetString(nameof(UpdateAvailableMessage));
        public static string UpdateAvailableTitle => ResourceManager.GetString(nameof(UpdateAvailableTitle));
        public static string UpdateNow => ResourceManager.GetString(nameof(UpdateNow));
        public static string UploadFailedDialogMessage => ResourceManager.GetString(nameof(UploadFailedDialogMessage));
        public static string UploadFailedDialogTitle => ResourceManager.GetString(nameof(UploadFailedDialogTitle));
        public static string UploadLater => ResourceManager.GetString(nameof(UploadLater));
        public static string UploadProgressBarTitle => ResourceManager.GetString(nameof(UploadProgressBarTitle));
        public static string UploadingMessage => ResourceManager.GetString(nameof(UploadingMessage));
        public static string Yes => ResourceManager.GetString(nameof(Yes));
    }
}
