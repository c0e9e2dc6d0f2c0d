/*
 * Checks the annotation state dispatcher. Queued updates must run one at a time, in the order
 * given. An update that throws must still pass its starting state on to the next one. Check serves
 * as the idle probe throughout.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using ImageAnnotation;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace LiteRecorder.Tests.ImageAnnotation
{
    // States stay null here: building an AnnotationState names WPF types, which Mono lacks. With no
    // synchronisation context the updates run on pool threads, hence the waits.
    public class StateDispatcherTests
    {
        /// <summary>
        /// A non-null answer from Check counts as idle. While an update is pending, the test
        /// expects null.
        /// </summary>
        static bool IsIdle(StateDispatcher.Dispatcher d) =>
            d.Check(FuncConvert.FromFunc<AnnotationState, bool>(s => true)) != null;

        [Fact]
        public void UpdatesRunOneAfterAnotherAndCheckWaitsForTheLast()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var dispatcher = new StateDispatcher.Dispatcher(null);
            Assert.True(IsIdle(dispatcher));

            var log = new ConcurrentQueue<string>();
            var slow = new TaskCompletionSource<AnnotationState>();
            // StartImmediate runs the first update on this thread until it awaits slow.Task, which
            // holds the dispatcher busy.
            FSharpAsync.StartImmediate(dispatcher.AsyncDispatch(FuncConvert.FromFunc<AnnotationState, FSharpAsync<AnnotationState>>(s =>
            {
                log.Enqueue("first");
                return FSharpAsync.AwaitTask(slow.Task);
            })), null);
            FSharpAsync.StartImmediate(dispatcher.Dispatch(FuncConvert.FromFunc<AnnotationState, AnnotationState>(s =>
            {
                log.Enqueue("second");
                return s;
            })), null);

            Assert.True(SpinWait.SpinUntil(() => log.Count > 0, 5000));
            // The extra wait gives a wrongly ordered second update time to run. Only "first" in
            // the log proves the second one waits.
            Thread.Sleep(100);
            Assert.Equal(new[] { "first" }, log);
            Assert.False(IsIdle(dispatcher));

            // Completes the first update with a null state. Only then may the second update run,
            // after which the dispatcher turns idle.
            slow.SetResult(null);
            Assert.True(SpinWait.SpinUntil(() => IsIdle(dispatcher), 5000));
            Assert.Equal(new[] { "first", "second" }, log);
        }

        [Fact]
        public void AFailedUpdateLeavesItsStartingStateToTheNext()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var dispatcher = new StateDispatcher.Dispatcher(null);
            // StartAsTask turns the thrown exception into a faulted task, so the failure can be
            // checked without catching it.
            var failed = FSharpAsync.StartAsTask(dispatcher.Dispatch(FuncConvert.FromFunc<AnnotationState, AnnotationState>(s =>
                throw new System.InvalidOperationException())), null, null);
            Assert.True(SpinWait.SpinUntil(() => failed.IsCompleted, 5000));
            Assert.True(failed.IsFaulted);

            var ran = false;
            // Queued after the failure, this update must still run, and the dispatcher must end
            // idle.
            var next = FSharpAsync.StartAsTask(dispatcher.Dispatch(FuncConvert.FromFunc<AnnotationState, AnnotationState>(s =>
            {
                ran = true;
                return s;
            })), null, null);
            Assert.True(SpinWait.SpinUntil(() => next.IsCompleted, 5000));
            Assert.True(ran);
            Assert.True(IsIdle(dispatcher));
        }
    }
}
