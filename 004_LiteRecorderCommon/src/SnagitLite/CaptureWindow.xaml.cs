using System.Windows;

namespace SnagitLite
{
    public partial class CaptureWindow : ICaptureWindow
    {
        public CaptureWindow()
        {
            InitializeComponent();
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
