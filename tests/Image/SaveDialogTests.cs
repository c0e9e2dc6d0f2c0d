/*
 * Drives FilePicker.SaveFileDialog with a scripted dialog. The dialog notes the name it was opened
 * with, puts the user's choice in its place, and returns the scripted answer. The tests then read
 * the dialog's properties and the settings to see which folder the picker starts in and which it
 * remembers.
 */
using System.IO;
using System.Windows.Forms;
using LiteRecorderCommon.Utilities;
using SnagitLite.Settings;
using Xunit;

namespace LiteRecorder.Tests.Image
{
    /// <summary>
    /// The save dialog behind "Save to file" of the image preview: FilePicker as the container joins
    /// it (a CreateSaveFileDialog factory and the settings), with a dialog that answers as the user.
    /// </summary>
    public class SaveDialogTests
    {
        const string Filter = "png | *.png";
        const string DefaultName = "2024-01-31_14-05-09.png";

        class Dialog : ISaveFileDialog
        {
            public DialogResult Answer;
            public string Chosen;
            public string InitialDirectory { get; set; }
            public string FileName { get; set; }
            public string Filter { get; set; }
            public string FileNameShown;

            /// <summary>
            /// FileNameShown is taken before FileName is overwritten. This lets a test tell the
            /// suggested name from the one the user picked.
            /// </summary>
            public DialogResult ShowDialog()
            {
                FileNameShown = FileName;
                if (Chosen != null)
                    FileName = Chosen;
                return Answer;
            }
        }

        /// <summary>
        /// These are only strings: no folder is made. Each is a rooted path under the temp folder.
        /// </summary>
        static readonly string Pictures = Path.Combine(Path.GetTempPath(), "Pictures");
        static readonly string Shots = Path.Combine(Path.GetTempPath(), "Shots");

        [Fact]
        public void SaveDialogOpensInTheLastFolderAndRemembersTheChosenOne()
        {
            var settings = new MemorySettings();
            settings.Values[Setting.DefaultSaveDirectory] = Pictures;
            // The user picks a file in a folder other than the remembered one, so the remembered
            // folder must change.
            var dialog = new Dialog { Answer = DialogResult.OK, Chosen = Path.Combine(Shots, "bug.png") };
            var picker = new FilePicker(() => dialog, settings);

            Assert.True(picker.SaveFileDialog(Filter, DefaultName, out var path));

            Assert.Equal(Pictures, dialog.InitialDirectory);
            Assert.Equal(Filter, dialog.Filter);
            Assert.Equal(DefaultName, dialog.FileNameShown);
            Assert.Equal(Path.Combine(Shots, "bug.png"), path);
            // The remembered folder becomes the chosen file's folder, Shots, in place of Pictures.
            Assert.Equal(Shots, settings.Get<string>(Setting.DefaultSaveDirectory));
        }

        [Fact]
        public void CancelledSaveDialogGivesNoPathAndKeepsTheFolder()
        {
            var settings = new MemorySettings();
            settings.Values[Setting.DefaultSaveDirectory] = Pictures;
            // A file is chosen even though the answer is Cancel. This shows that a cancelled
            // dialog's choice is not taken.
            var dialog = new Dialog { Answer = DialogResult.Cancel, Chosen = Path.Combine(Shots, "bug.png") };
            var picker = new FilePicker(() => dialog, settings);

            Assert.False(picker.SaveFileDialog(Filter, DefaultName, out var path));

            // A cancel gives an empty string rather than null, and the remembered folder stays as
            // it was.
            Assert.Equal(string.Empty, path);
            Assert.Equal(Pictures, settings.Get<string>(Setting.DefaultSaveDirectory));
        }
    }
}
