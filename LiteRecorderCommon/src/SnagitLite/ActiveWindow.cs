/*
 * Names which of three windows is active: the main window, the image preview or the recording
 * preview.
 */
namespace SnagitLite
{
	public enum ActiveWindow
	{
		Main,
		ImagePreview,
		RecordingPreview
	}
}
