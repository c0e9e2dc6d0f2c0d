/*
 * Three-way outcome of a sign-in request: success, error or cancellation.
 */
namespace LiteRecorderCommon.SignIn
{
    public enum SignInResultStatus
    {
        Succeeded,
        Error,
        Cancelled,
    }
}
