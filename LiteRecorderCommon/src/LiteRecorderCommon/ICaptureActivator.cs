using SnagitLite;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using LiteRecorderCommon.VideoRecorder;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Waits in the background for a global keyboard shortcut (hotkey) from the user,
    /// and then runs the activity (as defined by the associated IHotkeyActivity).
    /// </summary>
    public interface ICaptureActivator
    {
        /// <summary>
        /// Must run before the other members are used, so the activator is ready to listen for the
        /// hotkey.
        /// </summary>
        void Init();

        /// <summary>
        /// Settings the activator reads when it starts a capture.
        /// </summary>
        RecorderSettings Settings { get; }

        /// <summary>
        /// Returns true if the "wait for hotkey" is currently active, false otherwise.
        /// </summary>
        bool IsCapturing { get; }

        /// <summary>
        /// Returns the currently active HotKey. This will either be the user-assigned
        /// shortcut, or the default shortcut from IHotkeyActivity.
        /// </summary>
        HotKey ActiveHotkey { get; }

        /// <summary>
        /// Assigns a custom hotkey, overriding the default from IHotkeyActivity.
        /// If a hotkey is already set, it will be unhooked before setting the new one.
        /// </summary>
        bool SetHotkey(Tuple<Key, ModifierKeys> gesture);

        /// <summary>
        /// Unhooks the user-assigned hotkey and reverts to the default from IHotkeyActivity.
        /// </summary>
        bool ClearHotkey();

        /// <summary>
        /// Initiate a capturing sequence typically followed by some number of edits and then a save/share.
        /// Specifically:
        /// Show Startup Onboarding
        /// Try to Recover Files
        /// Return null if there is not enough disk space for a Capture, or the user cancels from the destination picker
        /// Show the Selection tool
        /// Show the Destination Picker
        /// Return null if there is not enough disk space for a Capture, or the user cancels from the Selection tool or the Destination Picker
        /// Show the Annotation Window
        /// Return null if there is not enough disk space for a Capture
        /// </summary>
        Task<CaptureResult> StartCaptureAsync();

        /// <summary>
        /// Continues the capture sequence from an existing file at filePath rather than taking a
        /// new selection.
        /// </summary>
        Task<CaptureResult> ResumeCaptureAsync(string filePath);

        /// <summary>
        /// Raised when a capture sequence begins.
        /// </summary>
        event EventHandler CaptureStarted;
        /// <summary>
        /// Raised when a capture sequence ends; the event args carry the outcome.
        /// </summary>
        event EventHandler<CaptureCompletedEventArgs> CaptureCompleted;
    }
}
