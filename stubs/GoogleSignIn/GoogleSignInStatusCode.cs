// Stand-in for the Google Sign-In plug-in: how a sign-in ended.
namespace Google
{
    /// <summary>
    /// How a sign-in ended; the library reports it as an int.
    /// </summary>
    public enum GoogleSignInStatusCode
    {
        Success = 0,
        Canceled,
        Interrupted,
        InvalidAccount,
        Timeout,
        DeveloperError,
        InternalError,
        NetworkError,
        Error
    }
}
