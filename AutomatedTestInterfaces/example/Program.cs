// Example caller of the automated-test contract: builds the data a test runner sends to the
// recorder, writes it with DataContractSerializer (what the WCF service carries) and reads it back.
// It hosts no service.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using AutomatedTestInterfaces;

namespace AutomatedTestExample
{
    public static class Program
    {
        public static void Main()
        {
            // The capture rect is built from a WPF Rect with fractional values; the rect printed
            // after the round trip shows what the contract keeps of them.
            var setup = new ScriptSetup
            {
                Name = "Region with camera",
                OutputPath = Path.Combine(Path.GetTempPath(), "capture.mp4"),
                TargetFps = 30,
                Quality = 80,
                RecordCameraAtStart = true,
                PipPosition = PipPosition.BottomRight,
                PipScale = 0.25,
                CaptureRect = new CaptureRect(new Rect(10.7, 5.2, 640.9, 480.5)),
            };
            var step = new ScriptStep { Action = ScriptAction.Pause, Location = "after intro", Time = 1500 };

            // Each value goes through its own serializer, so a type the contract cannot serialize
            // throws here, before anything is printed.
            var setupBack = RoundTrip(setup);
            var stepBack = RoundTrip(step);

            Console.WriteLine($"Setup: {setupBack.Name}, {setupBack.OutputPath}, {setupBack.TargetFps} fps, quality {setupBack.Quality}");
            // FullScreenCamera is never set above, so this prints whatever the round trip yields
            // for an unset member.
            Console.WriteLine($"  camera at start {setupBack.RecordCameraAtStart}, PiP {setupBack.PipPosition} x{setupBack.PipScale}, full-screen camera {setupBack.FullScreenCamera}");
            var r = setupBack.CaptureRect;
            Console.WriteLine($"  capture rect {r.OriginX},{r.OriginY} {r.Width}x{r.Height}");
            Console.WriteLine($"Step: {stepBack.Action} at {stepBack.Location}, {stepBack.Time} ms");
            Console.WriteLine($"Endpoint: {WCFServiceConfig.EndpointAddress}");
        }

        /// <summary>
        /// Writes value to memory with a DataContractSerializer for T and reads it back, returning
        /// a new object built from the serialized data rather than the instance passed in.
        /// </summary>
        static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // After WriteObject the stream sits at its end; without rewinding, ReadObject
                // would find no data.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
