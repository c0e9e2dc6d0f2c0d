/*
 * Outcome of a finished sign-in attempt, separating refusal from user cancellation.
 */
namespace LiteRecorderCommon.SignIn
{
    public enum SignInCompletedStatus
    {
        Authenticated,
        Error,
        Refused,
        Cancelled
    }
}
