using System;
using System.ComponentModel;
using System.Windows;

namespace LiteRecorderCommon
{
    /// <summary>
    /// Interface for Window that displays a modal message
    /// </summary>
    public interface IMessageBoxWindow
    {
        /// <summary>
        /// Lets the caller choose where the window first appears before Show is called.
        /// </summary>
        System.Windows.WindowStartupLocation WindowStartupLocation { get; set; }
        /// <summary>
        /// The view model the window binds to; it must be set before Show.
        /// </summary>
        object DataContext { get; set; }

        /// <summary>
        /// Brings the associated MessageBoxWindow to the front
        /// </summary>
        void BringToFront();

        /// <summary>
        /// Close the associated Window
        /// </summary>
        void Close();

        /// <summary>
        /// Opens the window and returns without waiting for the newly opened window to close.
        /// </summary>
        void Show();

        /// <summary>
        /// Raised after the window has closed.
        /// </summary>
        event EventHandler Closed;
        /// <summary>
        /// Raised before closing; setting Cancel keeps the window open.
        /// </summary>
        event CancelEventHandler Closing;
    }
}
