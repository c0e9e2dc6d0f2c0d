namespace LiteRecorderCommon
{
    /// <summary>
    /// Shows a warning message saying there is not enough disk space to record and provides
    /// a means for the user to modify settings or cancel the capture.
    /// </summary>
    public interface IDiskSpacePrompt
    {
        /// <summary>
        /// Show a warning message saying there is not enough disk space to record.
        /// </summary>
        /// <returns>
        /// <list type="bullet">
        /// <item><description><b>true:</b> User indicated they wish to solve the problem using Screencast.com by setting their Default Destination to Screencast.com.</description></item>
        /// <item><description><b>false:</b> User indicated they wish to cancel the Capture.</description></item>
        /// </list>
        /// </returns>
        bool Prompt();
    }
}
