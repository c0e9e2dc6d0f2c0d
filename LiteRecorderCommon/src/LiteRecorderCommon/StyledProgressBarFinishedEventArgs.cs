/*
 * Event data with one flag, IsContinued, which is set only by the constructor.
 */
using System;

namespace LiteRecorderCommon
{
    public class StyledProgressBarFinishedEventArgs : EventArgs
    {
        public StyledProgressBarFinishedEventArgs(bool isContinued)
        {
            IsContinued = isContinued;
        }

        public bool IsContinued { get; private set; }
    }
}
