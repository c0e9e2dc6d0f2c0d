// Stand-in for the outside resource library CommonManagedRes: the recorder UI strings the app reads.
namespace CommonManagedRes
{
    public static class RecorderUI
    {
        public static string WebcamOff => "Turn off webcam";
        public static string WebcamOn => "Turn on webcam";
    }
}
