/*
 * Fills a 16-byte array from the platform's cryptographic random number generator, for use as an
 * AES key or IV.
 */
using System.Security.Cryptography;

namespace Network
{
    internal class AesKeyIV
    {
        internal const int KeyIVLen = 16;

        internal static byte[] GenKeyIV()
        {
            byte[] data = new byte[AesKeyIV.KeyIVLen];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(data);
            }
            return data;
        }
    }
}
