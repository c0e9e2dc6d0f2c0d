using System.Threading.Tasks;

namespace LiteRecorderCommon.DestinationPickerWindow
{
    /// <summary>
    /// Makes sure a capture has somewhere to be uploaded: a signed-in account and a destination it
    /// may use.
    /// </summary>
    public interface IDestinationChecker
    {
        /// <summary>
        /// True when the destination has to be confirmed before the next capture.
        /// </summary>
        bool CheckDestination { get; }

        /// <summary>
        /// False when there is no signed-in account or the user picks no destination.
        /// </summary>
        Task<bool> EnsureDestination();
    }
}
