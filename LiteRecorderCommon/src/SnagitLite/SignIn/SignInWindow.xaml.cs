namespace SnagitLite.SignIn
{
    using System;
    using System.Windows;

    /// <summary>
    /// SignIn Window.
    /// </summary>
    public partial class SignInWindow : Window, ISignInWindow
    {
        /// <summary>
        /// Initializes a new instance of the SignInWindow type.
        /// </summary>
        public SignInWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the owner of this Window.
        /// </summary>
        Window ISignInWindow.Owner
        {
            // Owner is forwarded to the Window's own property, so anything set through the
            // interface behaves like a normal WPF owner.
            get { return this.Owner; }
            set { this.Owner = value; }
        }

        /// <summary>
        /// Shows the window.
        /// </summary>
        /// <returns>Whether window was shown.</returns>
        Nullable<bool> ISignInWindow.ShowDialog() => this.ShowDialog();

        /// <summary>
        /// Gets or sets the data context for the window.
        /// </summary>
        object ISignInWindow.DataContext
        {
            // The data context is stored on the window, so bindings inside it pick up a value set
            // through the interface.
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Activates the window.
        /// </summary>
        /// <returns>Window was activated.</returns>
        bool ISignInWindow.Activate() => this.Activate();

        /// <summary>
        /// Closes the window.
        /// </summary>
        void ISignInWindow.Close()
        {
            // A closed window cannot be shown again; showing it requires a new instance.
            this.Close();
        }
    }
}
