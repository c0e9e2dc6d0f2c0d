// Stand-in for the outside library VideoPlayerInterop: the native media player that decodes a video
// file and renders it into a window handle. Nothing is decoded or drawn here. It keeps the open file,
// its length (read from the MP4/MOV movie header), the playing state, a position that runs on the
// clock while playing, and the volume, and raises the player's events.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using VideoPlayerInterfaces;

namespace VideoPlayerInterop
{
	public class VideoPlayback : IVideoPlayback
	{
		/// <summary>One frame at 30 frames a second: the frame rate is not read from the file.</summary>
		const long FrameTicks = TimeSpan.TicksPerSecond / 30;

		readonly Stopwatch _clock = new Stopwatch();
		string _file;
		long _length;
		long _position;

		public event EventHandler Ready;
		public event EventHandler IsPlayingChanged;
		public event EventHandler PositionSet;
		public event EventHandler Opened;
		public event EventHandler Step;
		public event EventHandler<VideoPlayerErrorEventArgs> OnError;

		public bool IsReady => _file != null;

		public bool IsPlaying => _clock.IsRunning;

		/// <summary>The level last set, from 0 to 1.</summary>
		double _volume = 1.0;

		/// <summary>Nothing is rendered, so the window is not used.</summary>
		public void Initialize(IntPtr hwnd)
		{
		}

		/// <summary>Nothing is rendered, so there is nothing to size.</summary>
		public void Resize(int width, int height)
		{
		}

		/// <summary>A file that cannot be read raises OnError with SourceNotSupported.</summary>
		public void OpenFile(string path)
		{
			Close();
			try
			{
				using (var stream = File.OpenRead(path))
					_length = ReadLength(stream);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				OnError?.Invoke(this, new VideoPlayerErrorEventArgs(VideoPlayerError.SourceNotSupported));
				return;
			}
			_file = path;
			Opened?.Invoke(this, EventArgs.Empty);
			Ready?.Invoke(this, EventArgs.Empty);
		}

		public void Close()
		{
			Pause();
			_file = null;
			_length = 0;
			_position = 0;
		}

		public void Play()
		{
			if (IsPlaying || !IsReady)
				return;
			_clock.Restart();
			IsPlayingChanged?.Invoke(this, EventArgs.Empty);
		}

		public void Pause()
		{
			if (!IsPlaying)
				return;
			var position = GetPosition();
			if (!IsPlaying)
				return;
			_position = position;
			_clock.Reset();
			IsPlayingChanged?.Invoke(this, EventArgs.Empty);
		}

		public void FrameStep(bool forward)
		{
			Pause();
			SetPosition(_position + (forward ? FrameTicks : -FrameTicks));
			Step?.Invoke(this, EventArgs.Empty);
		}

		public long GetLength() => _length;

		/// <summary>Playing stops at the end of the file.</summary>
		public long GetPosition()
		{
			if (IsPlaying && _position + _clock.Elapsed.Ticks >= _length)
			{
				_position = _length;
				_clock.Reset();
				IsPlayingChanged?.Invoke(this, EventArgs.Empty);
			}
			return IsPlaying ? _position + _clock.Elapsed.Ticks : _position;
		}

		public void SetPosition(long position)
		{
			_position = Math.Max(0, Math.Min(position, _length));
			if (IsPlaying)
				_clock.Restart();
			PositionSet?.Invoke(this, EventArgs.Empty);
		}

		public void SetVolume(double volume)
		{
			_volume = volume;
		}

		/// <summary>
		/// The duration in the movie header ('moov' box, 'mvhd' child) in 100 ns ticks; 0 where the
		/// file has none.
		/// </summary>
		static long ReadLength(Stream stream)
		{
			var reader = new BinaryReader(stream, Encoding.ASCII);
			if (!FindBox(reader, stream.Length, "moov", out var moovEnd) || !FindBox(reader, moovEnd, "mvhd", out _))
				return 0;
			var version = reader.ReadByte();
			reader.ReadBytes(3 + (version == 1 ? 16 : 8)); // flags, creation and modification times
			var timescale = ReadUInt(reader, 4);
			var duration = ReadUInt(reader, version == 1 ? 8 : 4);
			return timescale == 0 ? 0 : (long)(duration * (double)TimeSpan.TicksPerSecond / timescale);
		}

		/// <summary>Moves the reader into the first box of the given type before end.</summary>
		static bool FindBox(BinaryReader reader, long end, string type, out long boxEnd)
		{
			var stream = reader.BaseStream;
			while (stream.Position + 8 <= end)
			{
				var start = stream.Position;
				var size = (long)ReadUInt(reader, 4);
				var name = new string(reader.ReadChars(4));
				if (size == 1)
					size = (long)ReadUInt(reader, 8);
				else if (size == 0)
					size = end - start;
				boxEnd = start + size;
				if (name == type)
					return true;
				if (size < 8)
					break;
				stream.Position = boxEnd;
			}
			boxEnd = 0;
			return false;
		}

		static ulong ReadUInt(BinaryReader reader, int bytes)
		{
			ulong value = 0;
			foreach (var b in reader.ReadBytes(bytes))
				value = value << 8 | b;
			return value;
		}
	}
}
