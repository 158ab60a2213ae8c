/*
 * Wraps a native Google Sign-In future handle and exposes its pending flag, status and result
 * through FutureAPIImpl<GoogleSignInUser>. Result builds a new managed GoogleSignInUser by reading
 * each field from native code. It does this by passing OutParamsToString a delegate that forwards
 * a byte buffer and its size to the matching native getter. Dispose releases the native future,
 * then leaves the rest of the cleanup to BaseObject.
 */
namespace Google.Impl
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Adapts the native sign-in future to the managed future interface, using the pointer held by
    /// BaseObject.
    /// </summary>
    internal class NativeFuture : BaseObject, FutureAPIImpl<GoogleSignInUser>
    {
        internal NativeFuture(IntPtr ptr) : base(ptr)
        {
        }

        /// <summary>
        /// The native future is released through its handle before base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            GoogleSignInImpl.GoogleSignIn_DisposeFuture(SelfPtr());
            base.Dispose();
        }

        /// <summary>
        /// Asks the native side each time it is read; nothing is cached here.
        /// </summary>
        public bool Pending
        {
            get
            {
                return GoogleSignInImpl.GoogleSignIn_Pending(SelfPtr());
            }
        }

        public GoogleSignInUser Result
        {
            get
            {
                // A zero pointer means the future has no user, and the getter returns null, so
                // callers must check for it.
                IntPtr userPtr = GoogleSignInImpl.GoogleSignIn_Result(SelfPtr());
                if (userPtr != IntPtr.Zero)
                {
                    GoogleSignInUser user = new GoogleSignInUser();
                    // HandleRef keeps the managed user reachable while the native getters use
                    // userPtr during each call.
                    var userRef = new HandleRef(user, userPtr);
                    // Every field below uses the same pattern: the delegate receives the buffer
                    // and its size and returns what the native getter returns. Each read of Result
                    // repeats all of these native calls and builds a fresh user object.
                    user.DisplayName = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetDisplayName(userRef, out_string,
                                                                     out_size);
                        });
                    user.Email = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetEmail(userRef, out_string, out_size);
                        });
                    user.FamilyName = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetFamilyName(userRef,
                                                                    out_string, out_size);
                        });
                    user.GivenName = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetGivenName(userRef, out_string,
                                                                   out_size);
                        });
                    user.IdToken = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetIdToken(userRef, out_string, out_size);
                        });
                    user.AuthCode = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetServerAuthCode(userRef, out_string,
                                                                          out_size);
                        });
                    String url = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetImageUrl(userRef, out_string,
                                                                  out_size);
                        });
                    // An empty URL string means no image, and ImageUrl then stays null. A
                    // non-empty string that is not a valid URI makes the Uri constructor throw.
                    if (url.Length > 0)
                    {
                        user.ImageUrl = new Uri(url);
                    }
                    user.UserId = OutParamsToString(
                        delegate (byte[] out_string, UIntPtr out_size)
                        {
                            return
                                GoogleSignInImpl.
                                GoogleSignIn_GetUserId(userRef, out_string, out_size);
                        });
                    return user;
                }
                return null;
            }
        }

        /// <summary>
        /// Casts the raw native value to the enum; a value with no named member passes through
        /// unchanged.
        /// </summary>
        public GoogleSignInStatusCode Status
        {
            get
            {
                return
                    (GoogleSignInStatusCode)
                    GoogleSignInImpl.GoogleSignIn_Status(SelfPtr());
            }
        }
    }
} // namespace Google.Impl
