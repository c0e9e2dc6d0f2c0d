/*
 * The WPF window behind the styled dialogs. It implements IMessageBoxWindow, so StyledProgressBar
 * can drive either this window or one made by a factory through that interface alone.
 */
using System;
using System.Windows;

namespace LiteRecorderCommon
{
    public partial class MessageBoxWindow : Window, IMessageBoxWindow
    {
        public MessageBoxWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Turning Topmost on and then off lifts the window above the others without leaving it
        /// always on top.
        /// </summary>
        public void BringToFront()
        {
            Activate();
            Topmost = true;
            Topmost = false;
            this.Focus();
        }

        #region IMessageBoxWindow

        /// <summary>
        /// Inside an explicit interface implementation, this.Close() binds to Window.Close and does
        /// not call back into this method.
        /// </summary>
        void IMessageBoxWindow.Close()
        {
            this.Close();
        }

        void IMessageBoxWindow.Show()
        {
            this.Show();
        }

        WindowStartupLocation IMessageBoxWindow.WindowStartupLocation
        {
            get => this.WindowStartupLocation;
            set => this.WindowStartupLocation = value;
        }

        object IMessageBoxWindow.DataContext
        {
            get => this.DataContext;
            set => this.DataContext = value;
        }

        event EventHandler IMessageBoxWindow.Closed
        {
            add => this.Closed += value;
            remove => this.Closed -= value;
        }

        event System.ComponentModel.CancelEventHandler IMessageBoxWindow.Closing
        {
            add => this.Closing += value;
            remove => this.Closing -= value;
        }

        #endregion
    }
}
