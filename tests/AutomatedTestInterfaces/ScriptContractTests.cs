/*
 * Checks two things. The script setup and step contracts must come back unchanged after a
 * DataContractSerializer write and read. CaptureRect's Rect setter must cut each coordinate down
 * to a whole number, toward zero.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using AutomatedTestInterfaces;
using Xunit;

namespace LiteRecorder.Tests.AutomatedTestInterfaces
{
    public class ScriptContractTests
    {
        /// <summary>
        /// Writes the value with the same serializer that reads it back, so the test fails if any
        /// field lacks its data contract member.
        /// </summary>
        static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // Rewinds the stream after writing. Without this, ReadObject would start at the
                // end of the stream and find nothing to read.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void SetupAndStepSurviveTheServiceSerializer()
        {
            // Every field is set away from its default, so a field dropped by the serializer shows
            // up as a failed assertion below.
            var setup = new ScriptSetup
            {
                Name = "n", OutputPath = "out.mp4", TargetFps = 24, AudioDeviceIndex = 2,
                MuteSystemAudioAtStart = true, FullScreenCamera = false, PipPosition = PipPosition.TopLeft,
                PipScale = 0.5, CaptureRect = new CaptureRect(new Rect(1, 2, 300, 200)),
            };
            var back = RoundTrip(setup);
            Assert.Equal("n", back.Name);
            Assert.Equal("out.mp4", back.OutputPath);
            Assert.Equal(24, back.TargetFps);
            Assert.Equal(2, back.AudioDeviceIndex);
            Assert.True(back.MuteSystemAudioAtStart);
            Assert.False(back.FullScreenCamera);
            Assert.Equal(PipPosition.TopLeft, back.PipPosition);
            Assert.Equal(0.5, back.PipScale);
            Assert.Equal(new Rect(1, 2, 300, 200), back.CaptureRect.Rect);

            var step = RoundTrip(new ScriptStep { Action = ScriptAction.MuteDeviceAudio, Location = "x", Time = 7 });
            Assert.Equal(ScriptAction.MuteDeviceAudio, step.Action);
            Assert.Equal("x", step.Location);
            Assert.Equal(7, step.Time);
        }

        [Fact]
        public void CaptureRectSetterTruncatesTowardZero()
        {
            // Truncation toward zero, not flooring: -10.7 becomes -10 (floor would give -11), and
            // 5.9 becomes 5. The width and height are cut the same way: 99.9 gives 99 and 50.5
            // gives 50.
            var rect = new CaptureRect { Rect = new Rect(-10.7, 5.9, 99.9, 50.5) };
            Assert.Equal(-10, rect.OriginX);
            Assert.Equal(5, rect.OriginY);
            Assert.Equal(99, rect.Width);
            Assert.Equal(50, rect.Height);
            Assert.Equal(new Rect(-10, 5, 99, 50), rect.Rect);
        }
    }
}
