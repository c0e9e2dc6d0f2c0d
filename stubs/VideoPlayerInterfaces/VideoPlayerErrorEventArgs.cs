// Stand-in for the outside library VideoPlayerInterfaces: the native video player's errors.
using System;

namespace VideoPlayerInterfaces
{
	public enum VideoPlayerError
	{
		CouldNotDetermineSize,
		SourceNotSupported,
	}

	public class VideoPlayerErrorEventArgs : EventArgs
	{
		public VideoPlayerErrorEventArgs(VideoPlayerError error)
		{
			Error = error;
		}

		public VideoPlayerError Error { get; }
	}
}
