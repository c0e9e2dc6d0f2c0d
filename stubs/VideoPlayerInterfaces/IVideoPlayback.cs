// Stand-in for the outside library VideoPlayerInterfaces: the contract of the native video player
// that VideoPlayerControls drives. Positions and lengths are in 100 ns ticks.
using System;

namespace VideoPlayerInterfaces
{
	public interface IVideoPlayback
	{
		/// <summary>True while a file is open and can be played.</summary>
		bool IsReady { get; }

		bool IsPlaying { get; }

		/// <summary>The open file can be played now.</summary>
		event EventHandler Ready;

		event EventHandler IsPlayingChanged;

		/// <summary>The position was set by SetPosition or a frame step.</summary>
		event EventHandler PositionSet;

		/// <summary>A file was opened; its length is known.</summary>
		event EventHandler Opened;

		/// <summary>A frame step finished.</summary>
		event EventHandler Step;

		event EventHandler<VideoPlayerErrorEventArgs> OnError;

		/// <summary>Hands over the window the video renders into.</summary>
		void Initialize(IntPtr hwnd);

		void OpenFile(string path);

		void Close();

		/// <summary>The size, in pixels, of the window the video renders into.</summary>
		void Resize(int width, int height);

		void Play();

		void Pause();

		/// <summary>Pauses and moves one frame forward or back.</summary>
		void FrameStep(bool forward);

		long GetLength();

		long GetPosition();

		void SetPosition(long position);

		/// <summary>From 0 (silent) to 1 (full).</summary>
		void SetVolume(double volume);
	}
}
