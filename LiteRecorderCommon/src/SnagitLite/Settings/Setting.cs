/*
 * Names the application's settings as enum keys, covering video quality, mic and camera selection,
 * recording hotkeys, logging, update and destination check intervals, upload mode and location,
 * Pip placement and scale, and tokens.
 */
namespace SnagitLite.Settings
{
    public enum Setting
    {
        /// <summary>
        /// No member has an explicit value, so each one takes its position from zero; inserting,
        /// removing or reordering members shifts every later value, which matters wherever a value
        /// is kept as a number.
        /// </summary>
        TelemetryOptIn,
        VideoQuality,
        MicEnabled,          
        MicMuted,            
        MicInputLevel,       
        MicSelection,        
        CamSelection,        
        StartPauseResumeRecordingHotKey,
        StopRecordingHotKey, 
        DefaultFps,
        DefaultResolutionXY,        
        ChannelPrivacy,     
        StartupOnboardingSeen, 
        UpdateUrl,  
        SelectionType,   
        CaptureCursor,   
        RecordSystemAudio,        
        UserId,
        LogFilePath,
        LogCategories,
        RefreshToken,
        DefaultAnnotationColor,
        DefaultCalloutFontFamily,
        DefaultCalloutFontSize,
        DefaultCalloutColor,
        /// <summary>
        /// Capture hotkey for all default capture selection types
        /// </summary>
        CaptureHotkey,
        EnableRunInBackground,
        EnableRunOnStartup,
        RecordCamera,
        DefaultSaveDirectory,
        ShowDebugMenu,
        FullScreenWebcam,
        UpdateCheckInterval,
        UploadMode,
        UploadLocation,
        PipPlacement,
        PipScale,
        LastHost,
        IsTrayOpen,
        QueueOnboardingDismissed,
        Auth0,
        DestinationCheckInterval,
    }
}
