// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Foundation, the SDK's device ids. The UDID is
// computed from this machine's and user's names; the iOS ids are empty off iOS.
using System;
using System.Security.Cryptography;
using System.Text;

namespace TGS
{
    public static class Foundation
    {
        public static string GetUDID()
        {
            var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            return Convert.ToHexString(bytes, 0, 16).ToLowerInvariant();
        }

        public static string IOSAdvertisingID() => string.Empty;

        public static string IOSVendorID() => string.Empty;
    }
}
