/*
 * Shows the license agreement by loading an RTF resource embedded in this assembly into the
 * window's rich text box; the resource name is fixed to the English file.
 */
using System.Reflection;
using System.Windows;

namespace LiteRecorderCommon
{
    public partial class EULAWindow : Window
    {
        public EULAWindow()
        {
            InitializeComponent();
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = $"LiteRecorderCommon.EULA.license-en.rtf";
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                EULABox.Selection.Load(stream, DataFormats.Rtf);
            }
        }
    }
}
