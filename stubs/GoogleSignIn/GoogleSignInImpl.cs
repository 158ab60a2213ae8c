// Stand-in for the Google Sign-In native library: its calls, over a managed table of futures and users.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Google.Impl
{
    /// <summary>
    /// The calls the sign-in library offers. Futures and the users in them are kept in tables
    /// keyed by handle; a handle is never reused. The library hands a finished sign-in back with
    /// <see cref="GoogleSignIn_CompleteSignIn"/>.
    /// </summary>
    public static class GoogleSignInImpl
    {
        private static readonly object tableLock = new object();
        private static readonly Dictionary<IntPtr, Future> futures = new Dictionary<IntPtr, Future>();
        private static readonly Dictionary<IntPtr, UserFields> users = new Dictionary<IntPtr, UserFields>();
        private static long lastHandle;

        /// <summary>
        /// Hands back a finished sign-in: a future with this status (a
        /// <see cref="GoogleSignInStatusCode"/> value) and a copy of the user's fields, or no user
        /// when <paramref name="user"/> is null. Returns the future's handle.
        /// </summary>
        public static IntPtr GoogleSignIn_CompleteSignIn(int status, GoogleSignInUser user)
        {
            lock (tableLock)
            {
                IntPtr userHandle = IntPtr.Zero;
                if (user != null)
                {
                    userHandle = NewHandle();
                    users.Add(userHandle, new UserFields(user));
                }
                IntPtr futureHandle = NewHandle();
                futures.Add(futureHandle, new Future(status, userHandle));
                return futureHandle;
            }
        }

        /// <summary>Frees the future and its user; an unknown or zero handle is ignored.</summary>
        internal static void GoogleSignIn_DisposeFuture(HandleRef self)
        {
            lock (tableLock)
            {
                Future future;
                if (futures.TryGetValue(self.Handle, out future))
                {
                    futures.Remove(self.Handle);
                    if (future.User != IntPtr.Zero)
                    {
                        users.Remove(future.User);
                    }
                }
            }
        }

        internal static bool GoogleSignIn_Pending(HandleRef self)
        {
            return FutureOf(self).Pending;
        }

        internal static int GoogleSignIn_Status(HandleRef self)
        {
            return FutureOf(self).Status;
        }

        /// <summary>The user's handle, or IntPtr.Zero when the sign-in gave none.</summary>
        internal static IntPtr GoogleSignIn_Result(HandleRef self)
        {
            return FutureOf(self).User;
        }

        internal static UIntPtr GoogleSignIn_GetDisplayName(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).DisplayName, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetEmail(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).Email, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetFamilyName(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).FamilyName, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetGivenName(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).GivenName, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetIdToken(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).IdToken, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetServerAuthCode(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).AuthCode, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetImageUrl(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).ImageUrl, out_string, out_size);
        }

        internal static UIntPtr GoogleSignIn_GetUserId(HandleRef self, byte[] out_string, UIntPtr out_size)
        {
            return OutString(UserOf(self).UserId, out_string, out_size);
        }

        private static IntPtr NewHandle()
        {
            lastHandle++;
            return new IntPtr(lastHandle);
        }

        private static Future FutureOf(HandleRef self)
        {
            lock (tableLock)
            {
                Future future;
                if (!futures.TryGetValue(self.Handle, out future))
                {
                    throw new InvalidOperationException("No sign-in future with handle " + self.Handle + ".");
                }
                return future;
            }
        }

        private static UserFields UserOf(HandleRef self)
        {
            lock (tableLock)
            {
                UserFields user;
                if (!users.TryGetValue(self.Handle, out user))
                {
                    throw new InvalidOperationException("No signed-in user with handle " + self.Handle + ".");
                }
                return user;
            }
        }

        /// <summary>
        /// Writes the value as UTF-8 with a closing NUL when the buffer is large enough, and
        /// returns the size it needs either way.
        /// </summary>
        private static UIntPtr OutString(string value, byte[] out_string, UIntPtr out_size)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            ulong needed = (ulong)bytes.Length + 1;
            if (out_string != null && out_size.ToUInt64() >= needed && (ulong)out_string.Length >= needed)
            {
                Array.Copy(bytes, out_string, bytes.Length);
                out_string[bytes.Length] = 0;
            }
            return new UIntPtr(needed);
        }

        private class Future
        {
            internal readonly bool Pending;
            internal readonly int Status;
            internal readonly IntPtr User;

            /// <summary>A future handed back through CompleteSignIn is a finished one.</summary>
            internal Future(int status, IntPtr user)
            {
                Pending = false;
                Status = status;
                User = user;
            }
        }

        /// <summary>The user's fields as the library keeps them: copied when the sign-in ends.</summary>
        private class UserFields
        {
            internal readonly string DisplayName;
            internal readonly string Email;
            internal readonly string FamilyName;
            internal readonly string GivenName;
            internal readonly string IdToken;
            internal readonly string AuthCode;
            internal readonly string ImageUrl;
            internal readonly string UserId;

            internal UserFields(GoogleSignInUser user)
            {
                DisplayName = user.DisplayName;
                Email = user.Email;
                FamilyName = user.FamilyName;
                GivenName = user.GivenName;
                IdToken = user.IdToken;
                AuthCode = user.AuthCode;
                ImageUrl = user.ImageUrl == null ? null : user.ImageUrl.OriginalString;
                UserId = user.UserId;
            }
        }
    }
}
