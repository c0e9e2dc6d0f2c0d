/*
 * Checks free space on the drive holding the temp directory: below 20 MB it shows an error and
 * refuses, and below 1024 MB it asks the user whether to go on. DiskSpacePrompt gets the byte
 * count from an ITempDirectoryFreeSpace such as TempDirectoryFreeSpace and shows its messages
 * through IMessageBox.
 */
using System.IO;
using System.Windows;
using LiteRecorderInterfaces;
using LiteRecorderRes;

namespace LiteRecorderCommon
{
    public class DiskSpacePrompt : IDiskSpacePrompt
    {
        private readonly IMessageBox _messageBox;
        private readonly ITempDirectoryFreeSpace _freeSpace;
        private readonly int _minimumSpaceMb = 20;
        private readonly int _minimumSpaceWarningMb = 1024;

        public DiskSpacePrompt(IMessageBox messageBox, ITempDirectoryFreeSpace freeSpace)
        {
            _messageBox = messageBox;
            _freeSpace = freeSpace;
        }

        public bool Prompt()
        {
            var availableSpace = _freeSpace.GetFreeSpace();
            // Limits are in megabytes but free space is in bytes, and the 1024L factors make the
            // product a long so it can't overflow int. Below 20 MB the method returns false
            // whatever closes the error box.
            if (availableSpace < _minimumSpaceMb * 1024L * 1024L)
            {
                _messageBox.ShowModal(
                    null,
                    Resources.LowDiskSpaceTitle,
                    Resources.LowDiskSpaceErrorMessage);
                return false;
            }
            else if (availableSpace < _minimumSpaceWarningMb * 1024L * 1024L)
            {
                // Integer division truncates, so 524,287,999 bytes free shows as "499MB".
                var spaceLeft = $"{availableSpace / 1024 / 1024}MB";
                var result = _messageBox.ShowModal(
                    null,
                    Resources.LowDiskSpaceTitle,
                    string.Format(Resources.LowDiskSpaceWarningMessage, spaceLeft),
                    MessageBoxButton.YesNo
                );
                // Only an explicit Yes proceeds; any other result returns false.
                return result == MessageBoxResult.Yes;
            }
            return true;
        }
    }

    internal class TempDirectoryFreeSpace : ITempDirectoryFreeSpace
    {
        public long GetFreeSpace()
        {
            // Bytes available to the current user on the root drive of the temp path.
            return new DriveInfo(Path.GetPathRoot(Path.GetTempPath())).AvailableFreeSpace;
        }
    }
}
