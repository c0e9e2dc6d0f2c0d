/*
 * Constructors and one Invoke for StateDispatcher's closure classes. Each constructor stores the
 * Dispatcher it works for, together with the update function, the TaskCompletionSource that
 * receives the resulting AnnotationState, or both. SyncUpdate lifts a plain state function into an
 * FSharpAsync.
 */
namespace ImageAnnotation
{
  using System.Threading.Tasks;
  using Microsoft.FSharp.Control;
  using Microsoft.FSharp.Core;
  using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

  public static partial class StateDispatcher
  {
    internal sealed partial class CompleteOperation
    {
      internal CompleteOperation(Dispatcher @this, TaskCompletionSource<AnnotationState> currentTaskSource)
      {
        this.@this = @this;
        this.currentTaskSource = currentTaskSource;
      }
    }

    internal sealed partial class SyncUpdate
    {
      /// <summary>
      /// fn runs at once on the caller's thread and its result is wrapped in an already finished
      /// async, so an exception from fn is thrown here, not when the async runs.
      /// </summary>
      public override FSharpAsync<AnnotationState> Invoke(AnnotationState state)
      {
        return DefaultAsyncBuilder.Return<AnnotationState>(this.fn.Invoke(state));
      }
    }

    internal sealed partial class RunUpdate
    {
      internal RunUpdate(Dispatcher @this, FSharpFunc<AnnotationState, FSharpAsync<AnnotationState>> fn, TaskCompletionSource<AnnotationState> currentTaskSource)
      {
        this.@this = @this;
        this.fn = fn;
        this.currentTaskSource = currentTaskSource;
      }
    }

    internal sealed partial class DispatchBody
    {
      internal DispatchBody(Dispatcher @this, FSharpFunc<AnnotationState, FSharpAsync<AnnotationState>> fn)
      {
        this.@this = @this;
        this.fn = fn;
      }
    }
  }
}
