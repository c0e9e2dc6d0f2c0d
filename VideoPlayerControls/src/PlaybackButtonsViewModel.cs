/*
 * Exposes play/pause and frame step commands, plus the playing state, for the playback buttons,
 * relaying each to an IVideoPlayback. The constructor subscribes to the playback's
 * IsPlayingChanged and Ready events, and Dispose must be called to unsubscribe.
 */
using System;
using System.Windows.Input;
using VideoPlayerInterfaces;
using WPFCommonViewModel.Command;
using WPFCommonViewModel.ViewModel;

namespace VideoPlayerControls
{
    public class PlaybackButtonsViewModel : ViewModelBase, IDisposable
    {
        private IVideoPlayback _player;
        private ICommand _togglePauseCommand;
        private ICommand _previousFrameCommand;
        private ICommand _nextFrameCommand;

        public PlaybackButtonsViewModel(IVideoPlayback player)
        {
            _player = player;

            _player.IsPlayingChanged += OnIsPlayingChanged;
            _player.Ready += OnReady;
        }

        public void Dispose()
        {
            _player.IsPlayingChanged -= OnIsPlayingChanged;
            _player.Ready -= OnReady;
        }

        /// <summary>
        /// Read straight from the player, so OnIsPlayingChanged has to raise the change
        /// notification for bindings to update.
        /// </summary>
        public bool IsPlaying => _player.IsPlaying;

        /// <summary>
        /// Each command is built on first read and cached. Each can run only while the player
        /// reports IsReady.
        /// </summary>
        public ICommand TogglePauseCommand =>
            _togglePauseCommand ?? (_togglePauseCommand = new RelayCommand(TogglePause, () => _player.IsReady));

        public ICommand PreviousFrameCommand =>
            _previousFrameCommand ?? (_previousFrameCommand = new RelayCommand(() => _player.FrameStep(false), () => _player.IsReady));

        public ICommand NextFrameCommand =>
            _nextFrameCommand ?? (_nextFrameCommand = new RelayCommand(() => _player.FrameStep(true), () => _player.IsReady));

        private void TogglePause()
        {
            if (_player.IsPlaying)
            {
                _player.Pause();
            }
            else
            {
                _player.Play();
            }
        }

        /// <summary>
        /// Ready changes no bound property, so this asks CommandManager to raise RequerySuggested.
        /// Command sources can then check CanExecute again now that IsReady may be true.
        /// </summary>
        private void OnReady(object sender, EventArgs args)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private void OnIsPlayingChanged(object sender, EventArgs args)
        {
            OnPropertyChanged(nameof(IsPlaying));
        }
    }
}
