// Stand-in for the Google Sign-In plug-in: a sign-in whose result comes later.
namespace Google.Impl
{
    /// <summary>
    /// A pending or finished sign-in: its status and, once finished, its result.
    /// </summary>
    public interface FutureAPIImpl<T>
    {
        bool Pending { get; }

        T Result { get; }

        GoogleSignInStatusCode Status { get; }
    }
}
