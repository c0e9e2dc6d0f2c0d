/*
 * Keeps a level clamped to 0..1 and two override flags, full and muted. At most one flag is set at
 * a time, and the set flag wins over the level when Volume is read. Every change pushes the
 * effective volume to the playback and raises PropertyChanged for both Volume and FullVolume.
 */
using System;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;
using VideoPlayerInterfaces;

namespace VideoPlayerControls
{
	public class VolumeControlVm : ViewModelBase
	{
		#region fields

		public const double FullVolumeLevel = 1.0;
		public const double MuteVolumeLevel = 0.0;

		private double _currentVolume;
		private bool _fullVolume;
		private bool _mutedVolume;
		private readonly IVideoPlayback _videoplayback;

		#endregion

		/// <summary>
		/// Pushes the clamped level without raising PropertyChanged, and a null player is
		/// tolerated.
		/// </summary>
		public VolumeControlVm(IVideoPlayback player, double initialVolume = FullVolumeLevel)
		{
			_videoplayback = player;
			SetVolumeWithinLimits(initialVolume);
			_videoplayback?.SetVolume(Volume);
		}

		/// <summary>
		/// Example: 1.3 becomes 1.0 and -0.5 becomes 0.0.
		/// </summary>
		private void SetVolumeWithinLimits(double value)
		{
			_currentVolume = Math.Min(
				Math.Max(value, MuteVolumeLevel),
				FullVolumeLevel);
		}

		#region Volume

		public double Volume
		{
			get
			{
				if (_fullVolume)
				{
					return FullVolumeLevel;
				}
                else if (_mutedVolume)
                {
                    return MuteVolumeLevel;
                }
                else
                {
                    return _currentVolume;
                }
            }
			// The comparison uses the effective level, so setting 0 while muted does nothing. A
			// value below 1 clears full and a value above 0 clears muted. If a flag survives, the
			// value is dropped, for example 1.5 while full or -0.2 while muted.
			set
			{
				if (Volume == value)
				{
					return;
				}

				if (value < FullVolumeLevel)
				{
					_fullVolume = false;
				}

				if (value > MuteVolumeLevel)
				{
					_mutedVolume = false;
				}

				if (!_fullVolume && !_mutedVolume)
				{
					SetVolumeWithinLimits(value);
					NotifyVolumeChanged();
				}
			}
		}

		/// <summary>
		/// Checks the full-volume toggle, which a mute or a slider move also turns off.
		/// </summary>
		public bool FullVolume => _fullVolume;

		#endregion

		#region MuteCommand

		private RelayCommand _toggleMuteCommand;

		public RelayCommand ToggleMuteCommand
		{
			get
			{
				return _toggleMuteCommand ??
					  (_toggleMuteCommand = new RelayCommand(ToggleMuteAudio));
			}
		}

		/// <summary>
		/// Leaving full by muting stores 1.0 as the level, so unmuting then plays at full. Example:
		/// at level 0.4, mute gives 0 and unmute gives 0.4 again.
		/// </summary>
		private void ToggleMuteAudio()
		{
			_mutedVolume = !_mutedVolume;

			if (_fullVolume)
            {
				_currentVolume = FullVolumeLevel;
			}
			_fullVolume = false;

			NotifyVolumeChanged();
		}
		
		#endregion

		#region FullVolumeCommand

		private RelayCommand _toggleFullVolumeCommand;
		
		public RelayCommand ToggleFullVolumeCommand
		{
			get
			{
				return _toggleFullVolumeCommand ??
					  (_toggleFullVolumeCommand = new RelayCommand(ToggleFullVolume));
			}
		}

		/// <summary>
		/// Leaving mute through full stores 0, so toggling full off again gives silence.
		/// </summary>
		private void ToggleFullVolume()
		{
			_fullVolume = !_fullVolume;

			if (_mutedVolume)
			{
				_currentVolume = MuteVolumeLevel;
			}
			_mutedVolume = false;

			NotifyVolumeChanged();
		}

		#endregion

		#region NotifyProperyChanged

		private void NotifyVolumeChanged()
		{
			_videoplayback?.SetVolume(Volume);
			OnPropertyChanged(nameof(Volume));
			OnPropertyChanged(nameof(FullVolume));
		}

		#endregion
	}
}
