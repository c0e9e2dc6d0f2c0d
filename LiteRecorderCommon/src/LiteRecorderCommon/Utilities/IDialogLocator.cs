/*
 * Returns a WPF window to serve as the screencast upload warning dialog.
 */
using System.Windows;

namespace LiteRecorderCommon.Utilities
{
	public interface IDialogLocator
	{
		Window GetScreencastUploadWarningDialog();
	}
}
