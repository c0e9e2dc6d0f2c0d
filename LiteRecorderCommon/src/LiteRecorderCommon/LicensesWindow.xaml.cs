/*
 * Loads a plain-text license file into the window's text box when it exists; if it is missing, the
 * box keeps whatever its markup defines.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace LiteRecorderCommon
{
    public partial class LicensesWindow : Window
    {
        /// <summary>
        /// A relative path is resolved against the process's current working directory, which need
        /// not be the executable's folder.
        /// </summary>
        private const string _licenseFilePath = "license.txt";

        public LicensesWindow()
        {
            InitializeComponent();
            if (File.Exists(_licenseFilePath))
            {
                using (var fileStream = new FileStream(_licenseFilePath, FileMode.Open, FileAccess.Read))
                {
                    LicensesBox.Selection.Load(fileStream, DataFormats.Text);
                }
            }
        }
    }
}
