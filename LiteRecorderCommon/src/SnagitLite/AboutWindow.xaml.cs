using System.Reflection;
using System.Windows;

namespace SnagitLite
{
    /// <summary>
    /// The product name and the version of this build.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            Title = LiteRecorderRes.Resources.ProductName;
            ProductText.Text = LiteRecorderRes.Resources.ProductName;
            VersionText.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
