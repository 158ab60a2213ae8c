// Stand-in for the Google Sign-In plug-in: base of the wrappers around the native library's handles.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Google.Impl
{
    /// <summary>
    /// Holds a handle given by the sign-in library until it is disposed.
    /// </summary>
    public class BaseObject : IDisposable
    {
        private IntPtr selfPtr;

        public BaseObject(IntPtr intPtr)
        {
            selfPtr = intPtr;
        }

        /// <summary>
        /// Fills a string through a library call that writes UTF-8 into a caller's buffer and
        /// returns the size it needs, the closing NUL included.
        /// </summary>
        protected delegate UIntPtr OutParamsDelegate(byte[] out_string, UIntPtr out_size);

        /// <summary>
        /// The handle, bound to this object so it is not collected during a call; a zero handle
        /// once disposed.
        /// </summary>
        protected HandleRef SelfPtr()
        {
            return new HandleRef(this, selfPtr);
        }

        /// <summary>
        /// Releases the handle; a subclass frees what the handle points to before calling this.
        /// </summary>
        public virtual void Dispose()
        {
            selfPtr = IntPtr.Zero;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks once for the size, then again with a buffer of that size, and decodes the UTF-8
        /// without the closing NUL.
        /// </summary>
        protected static string OutParamsToString(OutParamsDelegate outParams)
        {
            ulong needed = outParams(null, UIntPtr.Zero).ToUInt64();
            if (needed == 0)
            {
                return string.Empty;
            }
            byte[] buffer = new byte[checked((int)needed)];
            ulong written = outParams(buffer, new UIntPtr(needed)).ToUInt64();
            int length = (int)Math.Min(written, (ulong)buffer.Length);
            if (length > 0 && buffer[length - 1] == 0)
            {
                length--;
            }
            return Encoding.UTF8.GetString(buffer, 0, length);
        }
    }
}
