/*
 * Tests the volume, timeline, playback button and position-event view-models against FakePlayback
 * and FakeTimer. They assert on what the player received, such as volume, position, play state and
 * frame steps, rather than on any UI. The timer fires only when a test calls Fire, so position
 * polling happens exactly where each test chooses.
 */
using System.Collections.Generic;
using VideoPlayerControls;
using Xunit;

namespace LiteRecorder.Tests.VideoPlayerControls
{
    public class PlayerControlTests
    {
        [Fact]
        public void VolumeControlSetsThePlayersVolume()
        {
            var player = new FakePlayback();
            var vm = new VolumeControlVm(player);
            // With no starting level given, the level at construction is 1.0, and it is already
            // pushed to the player.
            Assert.Equal(1.0, player.Volume); // the level shown at start reaches the player

            vm.Volume = 0.4;
            Assert.Equal(0.4, player.Volume);
            // Mute sends 0; unmuting restores the 0.4 that was in effect before.
            vm.ToggleMuteCommand.Execute(null);
            Assert.Equal(0.0, player.Volume);
            vm.ToggleMuteCommand.Execute(null);
            Assert.Equal(0.4, player.Volume);
            // Full volume sends 1.0, and turning it off restores the previous 0.4.
            vm.ToggleFullVolumeCommand.Execute(null);
            Assert.Equal(1.0, player.Volume);
            Assert.True(vm.FullVolume);
            vm.ToggleFullVolumeCommand.Execute(null);
            Assert.Equal(0.4, player.Volume);
        }

        [Fact]
        public void VolumeControlSwitchesBetweenMuteAndFullVolume()
        {
            var player = new FakePlayback();
            // Built with 0.4 as the level to start from.
            var vm = new VolumeControlVm(player, 0.4);

            // Muting from full volume ends full volume and unmutes at full level.
            vm.ToggleFullVolumeCommand.Execute(null);
            // Muting while at full volume clears FullVolume.
            vm.ToggleMuteCommand.Execute(null);
            Assert.Equal(0.0, player.Volume);
            Assert.False(vm.FullVolume);
            vm.ToggleMuteCommand.Execute(null);
            // Unmute restores 1.0, the level in effect when muting, not the earlier 0.4.
            Assert.Equal(1.0, player.Volume);

            // Full volume from mute, turned off again, stays silent; a slider move ends full volume.
            vm.ToggleMuteCommand.Execute(null);
            vm.ToggleFullVolumeCommand.Execute(null);
            Assert.Equal(1.0, player.Volume);
            vm.ToggleFullVolumeCommand.Execute(null);
            // Turning full volume off returns to the muted level of 0, not to 0.4.
            Assert.Equal(0.0, player.Volume);
            vm.ToggleFullVolumeCommand.Execute(null);
            // A slider write clears full volume and sends its own value.
            vm.Volume = 0.5;
            Assert.False(vm.FullVolume);
            Assert.Equal(0.5, player.Volume);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ScrubbingPausesSeeksAndResumesOnlyIfItWasPlaying(bool wasPlaying)
        {
            var player = new FakePlayback();
            // Playing before the view-model exists checks that it reads the player's current
            // state, not only later changes.
            if (wasPlaying) player.Play();
            var vm = new TimelineViewModel(player, new FakeTimer());

            // The slider value is written before the scrub starts; the start both pauses the
            // player and seeks to that value.
            vm.PlaybackPosition = 300; // the slider writes the dragged position
            vm.ScrubStartedCommand.Execute(null);
            Assert.False(player.IsPlaying);
            Assert.Equal(300, player.Position);

            vm.PlaybackPosition = 700;
            // Each delta seeks to the slider's current value.
            vm.ScrubDeltaCommand.Execute(null);
            Assert.Equal(700, player.Position);

            vm.ScrubCompletedCommand.Execute(null);
            // Playback resumes only if it was playing when the scrub began.
            Assert.Equal(wasPlaying, player.IsPlaying);
        }

        [Fact]
        public void TimelineFollowsThePlayerButNotWhileScrubbing()
        {
            var player = new FakePlayback();
            var timer = new FakeTimer();
            var vm = new TimelineViewModel(player, timer);
            player.Play();

            // Set through the field, so the view-model learns the new value only when the timer
            // ticks.
            player.Position = 250;
            timer.Fire();
            Assert.Equal(250, vm.PlaybackPosition);

            vm.ScrubStartedCommand.Execute(null);
            vm.PlaybackPosition = 800;
            player.Position = 260;
            timer.Fire();
            // While scrubbing, a tick must not overwrite the dragged value 800 with the player's
            // 260.
            Assert.Equal(800, vm.PlaybackPosition);
        }

        [Fact]
        public void PlaybackButtonsPlayPauseAndStepFrames()
        {
            var player = new FakePlayback { IsReady = false };
            var vm = new PlaybackButtonsViewModel(player);
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // CanExecute depends on IsReady; the player's Ready event is never raised, so the
            // value is read when CanExecute is called.
            Assert.False(vm.TogglePauseCommand.CanExecute(null));
            player.IsReady = true;
            Assert.True(vm.TogglePauseCommand.CanExecute(null));

            vm.TogglePauseCommand.Execute(null);
            Assert.True(player.IsPlaying);
            Assert.True(vm.IsPlaying);
            Assert.Contains(nameof(vm.IsPlaying), changed);
            vm.TogglePauseCommand.Execute(null);
            Assert.False(player.IsPlaying);

            vm.NextFrameCommand.Execute(null);
            vm.NextFrameCommand.Execute(null);
            vm.PreviousFrameCommand.Execute(null);
            // Two steps forward and one back net to 1.
            Assert.Equal(1, player.Steps);
        }

        [Fact]
        public void PositionTicksWhilePlayingOnSeekAndOnceOnStop()
        {
            var player = new FakePlayback();
            var timer = new FakeTimer();
            var provider = new PlaybackPositionChangedEventProvider(player, timer);
            var ticks = 0;
            provider.PositionChanged += (s, e) => ticks++;

            // The timer stays off until the player starts.
            Assert.False(timer.IsEnabled);
            player.Play();
            Assert.True(timer.IsEnabled);
            timer.Fire();
            timer.Fire();
            player.SetPosition(5);
            // Two timer ticks plus one seek give 3 notifications.
            Assert.Equal(3, ticks);

            player.Pause();
            // Pausing adds one last notification and stops the timer.
            Assert.Equal(4, ticks);
            Assert.False(timer.IsEnabled);

            provider.Dispose();
            // After Dispose, a seek no longer raises PositionChanged, so the count stays 4.
            player.SetPosition(6);
            Assert.Equal(4, ticks);

            // A provider made while playing starts its timer at once.
            player.Play();
            var startedTimer = new FakeTimer();
            new PlaybackPositionChangedEventProvider(player, startedTimer);
            Assert.True(startedTimer.IsEnabled);
        }
    }
}
