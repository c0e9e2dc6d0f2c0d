/*
 * Serializes updates to one shared annotation state so that each update sees the result of the one
 * started before it, and reports whether the state is settled. A Dispatcher holds an
 * OperationState that is either Idle with the current state or Pending with the task of the newest
 * update. Starting a dispatch chains its update onto the previous task and publishes its own task.
 * When an update ends, CompleteOperation moves the dispatcher back to Idle if no newer update has
 * started, and completes the task. KeepStartingState does the same with the starting state when
 * the update fails or is cancelled.
 */
#pragma warning disable 1591

namespace ImageAnnotation
{
  using System;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Threading;
  using System.Threading.Tasks;
  using ImageAnnotation;
  using Microsoft.FSharp.Control;
  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Core.CompilerServices;
  using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
  using static Microsoft.FSharp.Core.LanguagePrimitives.HashCompare;

  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class StateDispatcher
  {
    /// <summary>
    /// Two-case union for the dispatcher's state: Idle carries a settled AnnotationState, Pending
    /// carries the task that yields the state once the newest update finishes. Both cases are
    /// immutable, so replacing the whole value is how the state changes.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [NoComparison]
    [NoEquality]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType | SourceConstructFlags.NonPublicRepresentation)]
    internal abstract class OperationState
    {
      [DebuggerNonUserCode]
      internal OperationState()
      {
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      internal static OperationState NewIdle(AnnotationState item)
      {
        return new OperationState.Idle(item);
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      internal bool IsIdle
      {
        [DebuggerNonUserCode]
        get
        {
          return this is OperationState.Idle;
        }
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      internal static OperationState NewPending(Task<AnnotationState> item)
      {
        return new OperationState.Pending(item);
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      internal bool IsPending
      {
        [DebuggerNonUserCode]
        get
        {
          return this is OperationState.Pending;
        }
      }

      /// <summary>
      /// Any instance that is not Pending reports 0. Only Idle and Pending exist, so 0 means Idle
      /// and 1 means Pending.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      [DebuggerNonUserCode]
      internal int Tag
      {
        [DebuggerNonUserCode]
        get
        {
          int result;
          if (this is OperationState.Pending)
          {
            result = 1;
          }
          else
          {
            result = 0;
          }
          return result;
        }
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal object __DebugDisplay()
      {
        // Uses F# structured printing for the debugger view, with "%+0.8A" limiting the depth of
        // nested values shown.
        return PrintFormatToString<FSharpFunc<OperationState, string>>(new PrintfFormat<FSharpFunc<OperationState, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
      }

      public override string ToString()
      {
        // Same F# "%+A" formatting as the debugger view, without the depth limit.
        return PrintFormatToString<FSharpFunc<OperationState, string>>(new PrintfFormat<FSharpFunc<OperationState, string>, Unit, string, string, OperationState>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Settled case; item is the state Check hands to its function.
      /// </summary>
      [Serializable]
      [CompilerGenerated]
      [DebuggerTypeProxy(typeof(OperationState.IdleDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      internal class Idle : OperationState
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AnnotationState item;

        [DebuggerNonUserCode]
        internal Idle(AnnotationState item)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        internal AnnotationState Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// In-flight case; item is the task of the most recently started update, and the next
      /// dispatch awaits it.
      /// </summary>
      [Serializable]
      [CompilerGenerated]
      [DebuggerTypeProxy(typeof(OperationState.PendingDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      internal class Pending : OperationState
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Task<AnnotationState> item;

        [DebuggerNonUserCode]
        internal Pending(Task<AnnotationState> item)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        internal Task<AnnotationState> Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Debugger views expose the case payloads that the cases themselves hide from the debugger.
      /// </summary>
      [CompilerGenerated]
      internal class IdleDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal OperationState.Idle _obj;

        [DebuggerNonUserCode]
        public IdleDebugView(OperationState.Idle obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        [DebuggerNonUserCode]
        public AnnotationState Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this._obj.item;
          }
        }
      }

      [CompilerGenerated]
      internal class PendingDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal OperationState.Pending _obj;

        [DebuggerNonUserCode]
        public PendingDebugView(OperationState.Pending obj)
        {
          this._obj = obj;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        [DebuggerNonUserCode]
        public Task<AnnotationState> Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this._obj.item;
          }
        }
      }
    }

    /// <summary>
    /// Public entry point. A dispatch runs when the returned async starts, not when Dispatch or
    /// AsyncDispatch is called. The order in which the asyncs are started therefore sets the order
    /// in which updates apply.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class Dispatcher
    {
      /// <summary>
      /// Replaced as a whole rather than mutated: DispatchBody writes Pending directly.
      /// CompleteOperation and KeepStartingState write Idle through Interlocked.CompareExchange
      /// against the Pending they observed.
      /// </summary>
      internal OperationState current;

      public Dispatcher(AnnotationState initial)
      {
        this.current = OperationState.NewIdle(initial);
      }

      /// <summary>
      /// AsyncDispatch for an update that needs no waiting.
      /// </summary>
      public FSharpAsync<Unit> Dispatch(FSharpFunc<AnnotationState, AnnotationState> fn)
      {
        return this.AsyncDispatch(new SyncUpdate(fn));
      }

      /// <summary>
      /// The returned async completes when this update has produced its state. An exception from fn
      /// surfaces here after the dispatcher has been restored by KeepStartingState. Delay defers
      /// all reading of current to start time.
      /// </summary>
      public FSharpAsync<Unit> AsyncDispatch(FSharpFunc<AnnotationState, FSharpAsync<AnnotationState>> fn)
      {
        return DefaultAsyncBuilder.Delay<Unit>(new DispatchBody(this, fn));
      }

      /// <summary>
      /// Non-blocking read: fn runs on the state only when no update is in flight. Example: after
      /// Dispatch(f) has started but before f finishes, Check returns null; afterwards it returns
      /// Some of fn applied to f's result.
      /// </summary>
      public FSharpOption<T> Check<T>(FSharpFunc<AnnotationState, T> fn)
      {
        OperationState operationState = this.current;
        if (operationState is OperationState.Idle)
        {
          OperationState.Idle idleCase = (OperationState.Idle)operationState;
          AnnotationState item = idleCase.item;
          return FSharpOption<T>.Some(fn.Invoke(item));
        }
        // A null FSharpOption is F#'s None, meaning an update is still pending.
        return null;
      }
    }

    /// <summary>
    /// Final step of a successful update. It publishes newState through the task that later
    /// dispatches are awaiting.
    /// </summary>
    [Serializable]
    internal sealed class CompleteTask : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public TaskCompletionSource<AnnotationState> currentTaskSource;

      public AnnotationState newState;

      [DebuggerNonUserCode]
      internal CompleteTask(TaskCompletionSource<AnnotationState> currentTaskSource, AnnotationState newState)
      {
        this.currentTaskSource = currentTaskSource;
        this.newState = newState;
      }

      public override FSharpAsync<Unit> Invoke(Unit __)
      {
        // Any dispatch chained on this task resumes with newState. Continuations may run inline
        // here, which is why the Idle swap happens before this call.
        this.currentTaskSource.SetResult(this.newState);
        return DefaultAsyncBuilder.Zero();
      }
    }

    /// <summary>
    /// Ignores its unit argument and hands back the stored computation, letting a prepared async
    /// serve as the second half of a bind.
    /// </summary>
    [Serializable]
    internal sealed class ReturnComputation : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation2;

      [DebuggerNonUserCode]
      internal ReturnComputation(FSharpAsync<Unit> computation2)
      {
        this.computation2 = computation2;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar0)
      {
        return this.computation2;
      }
    }

    /// <summary>
    /// Runs computation1 and then the async produced by part2, within the caller's async context,
    /// so errors and cancellation flow through normally.
    /// </summary>
    [Serializable]
    internal sealed class BindUnit : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

      [DebuggerNonUserCode]
      internal BindUnit(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
      {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
      }
    }

    [Serializable]
    internal sealed partial class CompleteOperation : FSharpFunc<AnnotationState, FSharpAsync<Unit>>
    {
      public Dispatcher @this;

      public TaskCompletionSource<AnnotationState> currentTaskSource;

      /// <summary>
      /// Binder called with the state produced by fn, so it runs only when fn succeeded.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(AnnotationState newState)
      {
        FSharpAsync<Unit> computation;
        OperationState operationState = this.@this.current;
        // A different case or a different task means a newer dispatch now owns current. Example:
        // f1 and f2 are started back to back; f1 finishes while current is Pending(t2), so t1 is
        // completed but current is left alone.
        OperationState.Pending pending = operationState as OperationState.Pending;
        if (pending != null && GenericEqualityIntrinsic<Task<AnnotationState>>(pending.item, this.currentTaskSource.Task))
        {
          // Only the most recently started operation moves the dispatcher back to Idle. An earlier
          // one passes its result on solely through its task. The swap is atomic, so a dispatch
          // that starts on another thread after the comparison keeps its Pending.
          Interlocked.CompareExchange(ref this.@this.current, OperationState.NewIdle(newState), pending);
          computation = DefaultAsyncBuilder.Zero();
        }
        else
        {
          computation = DefaultAsyncBuilder.Zero();
        }
        // Completing the task is bound after the swap, so whoever resumes from the task sees Idle
        // already when this was the newest update.
        FSharpAsync<Unit> completeTask = DefaultAsyncBuilder.Delay<Unit>(new CompleteTask(this.currentTaskSource, newState));
        FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new StateDispatcher.ReturnComputation(completeTask);
        return AsyncPrimitives.MakeAsync<Unit>(new StateDispatcher.BindUnit(computation, part2));
      }
    }

    [Serializable]
    internal sealed partial class SyncUpdate : FSharpFunc<AnnotationState, FSharpAsync<AnnotationState>>
    {
      /// <summary>
      /// Stores a plain state-to-state function so Dispatch can reuse the asynchronous path
      /// unchanged.
      /// </summary>
      [DebuggerNonUserCode]
      internal SyncUpdate(FSharpFunc<AnnotationState, AnnotationState> fn)
      {
        this.fn = fn;
      }

      public FSharpFunc<AnnotationState, AnnotationState> fn;
    }

    /// <summary>
    /// Feeds the state produced by the update into CompleteOperation within the current async
    /// context.
    /// </summary>
    [Serializable]
    internal sealed class BindResult : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<AnnotationState> computation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<AnnotationState, FSharpAsync<Unit>> binder;

      [DebuggerNonUserCode]
      internal BindResult(FSharpAsync<AnnotationState> computation, FSharpFunc<AnnotationState, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, AnnotationState>(ctxt, this.computation, this.binder);
      }
    }

    [Serializable]
    internal sealed partial class RunUpdate : FSharpFunc<AnnotationState, FSharpAsync<Unit>>
    {
      public Dispatcher @this;

      public FSharpFunc<AnnotationState, FSharpAsync<AnnotationState>> fn;

      public TaskCompletionSource<AnnotationState> currentTaskSource;

      public override FSharpAsync<Unit> Invoke(AnnotationState state)
      {
        // fn receives the result of the previous update, not a fresh read of current. A chain of
        // dispatches therefore applies each function to its predecessor's output in order. It is
        // bound rather than called here, so an fn that throws fails inside the async.
        FSharpAsync<AnnotationState> computation = DefaultAsyncBuilder.Bind<AnnotationState, AnnotationState>(DefaultAsyncBuilder.Return<AnnotationState>(state), this.fn);
        FSharpFunc<AnnotationState, FSharpAsync<Unit>> binder = new StateDispatcher.CompleteOperation(this.@this, this.currentTaskSource);
        // The finally runs on success, failure and cancellation. On success the task is already
        // complete by then, so KeepStartingState does nothing.
        return DefaultAsyncBuilder.TryFinally<Unit>(AsyncPrimitives.MakeAsync<Unit>(new StateDispatcher.BindResult(computation, binder)), new StateDispatcher.KeepStartingState(this.@this, this.currentTaskSource, state));
      }
    }

    /// <summary>
    /// Runs when an update ends. If it failed or was cancelled before completing its task, the
    /// state it started from stands: the dispatcher returns to Idle with it unless a later
    /// dispatch has started, and the next queued update receives it. The failure still reaches
    /// the caller of the dispatch.
    /// </summary>
    [Serializable]
    internal sealed class KeepStartingState : FSharpFunc<Unit, Unit>
    {
      public Dispatcher @this;

      public TaskCompletionSource<AnnotationState> currentTaskSource;

      public AnnotationState state;

      [DebuggerNonUserCode]
      internal KeepStartingState(Dispatcher @this, TaskCompletionSource<AnnotationState> currentTaskSource, AnnotationState state)
      {
        this.@this = @this;
        this.currentTaskSource = currentTaskSource;
        this.state = state;
      }

      /// <summary>
      /// Guards against a second SetResult, which would throw on an already completed
      /// TaskCompletionSource.
      /// </summary>
      public override Unit Invoke(Unit unitVar)
      {
        if (!this.currentTaskSource.Task.IsCompleted)
        {
          // Same newest-operation test as CompleteOperation, here with reference comparison of the
          // tasks.
          OperationState.Pending pending = this.@this.current as OperationState.Pending;
          if (pending != null && pending.item == this.currentTaskSource.Task)
          {
            Interlocked.CompareExchange(ref this.@this.current, OperationState.NewIdle(this.state), pending);
          }
          // Completing with the starting state keeps chained dispatches moving. Example: f2 throws
          // after receiving s1; the next update then receives s1 as if f2 had returned it
          // unchanged.
          this.currentTaskSource.SetResult(this.state);
        }
        return null;
      }
    }

    /// <summary>
    /// Awaits the previous operation's state and passes it to RunUpdate, linking each update to its
    /// predecessor.
    /// </summary>
    [Serializable]
    internal sealed class BindPrevious : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<AnnotationState> computation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<AnnotationState, FSharpAsync<Unit>> binder;

      [DebuggerNonUserCode]
      internal BindPrevious(FSharpAsync<AnnotationState> computation, FSharpFunc<AnnotationState, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, AnnotationState>(ctxt, this.computation, this.binder);
      }
    }

    [Serializable]
    internal sealed partial class DispatchBody : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Dispatcher @this;

      public FSharpFunc<AnnotationState, FSharpAsync<AnnotationState>> fn;

      /// <summary>
      /// Runs when the dispatch async starts. It captures the predecessor, installs this dispatch
      /// as the newest pending operation, then waits for the predecessor before running fn.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        OperationState operationState = this.@this.current;
        Task<AnnotationState> previous;
        // A pending predecessor is awaited, so updates apply one after another. An idle state is
        // wrapped in a completed task so both cases follow one path.
        if (operationState is OperationState.Pending)
        {
          previous = ((OperationState.Pending)operationState).item;
        }
        else
        {
          OperationState.Idle idleCase = (OperationState.Idle)operationState;
          previous = Task.FromResult<AnnotationState>(idleCase.item);
        }
        // This source is completed exactly once, by CompleteTask on success or by
        // KeepStartingState otherwise. That releases the dispatch that may chain onto it.
        TaskCompletionSource<AnnotationState> currentTaskSource = new TaskCompletionSource<AnnotationState>();
        // Published before awaiting the predecessor, so a dispatch started meanwhile chains onto
        // this task and Check reports pending.
        this.@this.current = OperationState.NewPending(currentTaskSource.Task);
        // The update waits here, without blocking a thread, until the previous operation's task
        // yields its state.
        FSharpAsync<AnnotationState> computation = FSharpAsync.AwaitTask<AnnotationState>(previous);
        FSharpFunc<AnnotationState, FSharpAsync<Unit>> binder = new StateDispatcher.RunUpdate(this.@this, this.fn, currentTaskSource);
        return AsyncPrimitives.MakeAsync<Unit>(new StateDispatcher.BindPrevious(computation, binder));
      }
    }
  }
}
