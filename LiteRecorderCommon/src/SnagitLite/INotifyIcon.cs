using System;

namespace SnagitLite
{
    /// <summary>
    /// The interface for a NotifyIcon
    /// </summary>
    public interface INotifyIcon
    {
        /// <summary>
        /// Is NotifyIcon enabled
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Promt user to modify Setting if undecided
        /// </summary>
        void PromptIfUndecided();

        /// <summary>
        /// Event gets fired when the user wants to show the main UI
        /// </summary>
        event EventHandler ShowMainUIClick;

        /// <summary>
        /// Event gets fired when the user wants to start the recording from the NotifyIcon
        /// </summary>
        event EventHandler StartCaptureClick;
    }
}
