/*
 * Choices returned by IExpirationPopup.ShowModal when the authentication-expired dialog closes.
 */
namespace LiteRecorderCommon.DestinationPicker.Expiration
{
    public enum ExpirationPopupResult
    {
        Cancel,
        Retry,
        Screencast,
        DestinationPicker,
    }
}
