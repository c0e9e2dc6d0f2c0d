/*
 * Schedules an action to run after a given delay and lets the pending action be cancelled.
 */
using System;

namespace LiteRecorderCommon.Utilities
{
    public interface IDelayedAction
    {
        bool PerformActionAfterDelay(Action action, TimeSpan delay);
        void CancelAction();
    }
}
