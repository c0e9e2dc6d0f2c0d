/*
 * Reports whether MFAvailabilityChecker finds its feature available, returning false instead of
 * throwing when a required file is missing.
 */
using System.IO;
using LiteRecorderInterop;

namespace SnagitLite.Utilities
{
    public class StartupMFCheck
    {
        public bool IsAvailable()
        {
            try
            {
                return CheckAvailability();
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        private bool CheckAvailability()
        {
            return new MFAvailabilityChecker().IsAvailable();
        }
    }
}
