using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Infra.Extensions
{
    /// <summary>
    /// Keeps a secret as a SecureString and turns it back into plain text where a connection
    /// needs it.
    /// </summary>
    public static class SecureStringExtensions
    {
        public static SecureString ToSecuredString(this string plainString)
        {
            var secureString = new SecureString();
            foreach (char c in plainString)
                secureString.AppendChar(c);
            secureString.MakeReadOnly();
            return secureString;
        }

        public static string ToUnsecuredString(this SecureString secureString)
        {
            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }
    }
}
