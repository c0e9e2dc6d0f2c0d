namespace LiteRecorderCommon.DestinationPicker.Expiration
{
    /// <summary>
    /// Abstraction over the authentication-expired popup, so tests can supply the result directly.
    /// </summary>
    public interface IExpirationPopup
    {
        /// <summary>
        /// Shows the "Authentication Expired" dialog window as a modal (dialog) window.
        /// </summary>
        /// <returns>the user selection</returns>
        ExpirationPopupResult ShowModal();
    }
}
