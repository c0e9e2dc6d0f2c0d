
namespace LiteRecorderCommon.Debug
{
    /// <summary>
    /// Some debug password protected functions (not shipped to the end user).
    /// </summary>
    public interface IDebugOptions
    {
        /// <summary>
        /// If Snagit is broken do:
        ///
        /// 1. Add a debugger breakpoint.
        /// 2. Remove the debug override for the crash handler so it won't get in our way  
        ///    (this allows the debugger to show the crash and lets Agent process break into the debugger)
        /// 3. Generate an exception on a worker thread
        /// 
        /// After executing Agent.exe will try to start crash handler and attach the debugger.
        /// </summary>
        void CrashDeviceEnumeration();

        /// <summary>
        /// A less extreme variation of CrashDeviceEnumeration. We do everything the same,
        /// but this time we cause the explosion while Snagit is still recording. By doing
        /// this the crash report will include debug files.
        /// </summary>
        void CrashRecording();
    }
}
