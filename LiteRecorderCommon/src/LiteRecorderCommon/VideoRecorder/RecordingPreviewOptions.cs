/*
 * Carries the data given to the recording preview: an optional notification with its title and
 * message, and the original height and width.
 */
namespace LiteRecorderCommon.VideoRecorder
{
    /// <summary>
    /// Data passed to the recording preview.
    /// </summary>
    public class RecordingPreviewOptions
    {
        public enum NotificationKind
        {
            None,
            ShowNotification
        }
        
        /// <summary>
        /// The size-only constructor means no notification, with empty title and message.
        /// </summary>
        public RecordingPreviewOptions(double height, double width) : this(NotificationKind.None, string.Empty, string.Empty, height, width)
        {

        }
        public RecordingPreviewOptions(NotificationKind kind, string title, string message, double height, double width)
        {
            Kind = kind;
            NotificationTitle = title;
            NotificationMessage = message;
            OriginalHeight = height;
            OriginalWidth = width;
        }

        /// <summary>
        /// Empty uses NaN for both sizes. Since NaN never equals itself, use double.IsNaN to test
        /// for it.
        /// </summary>
        public static RecordingPreviewOptions Empty { get; } = new RecordingPreviewOptions(NotificationKind.None, string.Empty, string.Empty, double.NaN, double.NaN);
        
        public NotificationKind Kind { get; }
        public string NotificationTitle { get; }
        public string NotificationMessage { get; }
        public double OriginalHeight { get; }
        public double OriginalWidth { get; }

    }
}
