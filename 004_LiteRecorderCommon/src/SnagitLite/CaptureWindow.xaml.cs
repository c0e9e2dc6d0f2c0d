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
        /// Modifier keys alone wait for the key they modify; Tab moves on.
        /// </summary>
        private void HotKeyInputBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.Tab)
            {
                return;
            }

            e.Handled = true;
            if (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftAlt || key == Key.RightAlt
                || key == Key.LeftShift || key == Key.RightShift || key == Key.LWin || key == Key.RWin)
            {
                return;
            }

            (DataContext as CaptureWindowViewModel)?.SetHotkeyCommand?.Execute(Tuple.Create(key, Keyboard.Modifiers));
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
