using System;
using System.Windows;
using System.Windows.Input;

namespace SnagitLite
{
    public partial class CaptureWindow : ICaptureWindow
    {
        public CaptureWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// What a closed window means (the tray, or the end of the app) is the view model's call.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            (DataContext as CaptureWindowViewModel)?.WindowClosedCommand?.Execute(null);
        }

        /// <summary>
        /// A key pressed in the hotkey box, with the modifiers held, becomes the capture hotkey.
        /// </summary>
        private void HotKeyInputBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var gesture = Utilities.HotKeyInput.Gesture(e);
            if (gesture != null)
            {
                (DataContext as CaptureWindowViewModel)?.SetHotkeyCommand?.Execute(gesture);
            }
        }

        public Window GetWindow()
        {
            return this;
        }

        /// <summary>
        /// Setting false always restores Normal, even if the window was maximized before
        /// minimizing.
        /// </summary>
        public bool Minimized
        {
            get { return (WindowState == WindowState.Minimized); }
            set { WindowState = (value) ? WindowState.Minimized : WindowState.Normal; }
        }

        /// <summary>
        /// These explicit members forward to the Window so callers holding only ICaptureWindow
        /// reach it.
        /// </summary>
        object ICaptureWindow.DataContext { get { return DataContext; } set { DataContext = value; } }
        void ICaptureWindow.Show() { Show(); }
        void ICaptureWindow.Close() { Close(); }
        void ICaptureWindow.Hide() { Hide(); }
        bool ICaptureWindow.Activate() { return Activate(); }
    }
}
