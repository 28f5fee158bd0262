using System;
using System.Security.Cryptography;

namespace Crypto
{
    /// <summary>
    /// RSA with PKCS#1 v1.5 padding under a public key in XML key-value form.
    /// </summary>
    public static class Rsa
    {
        public static bool Encrypt(string publicKeyXml, byte[] data, out byte[] encrypted)
        {
            try
            {
                using (var rsa = RSA.Create())
                {
                    rsa.FromXmlString(publicKeyXml);
                    encrypted = rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
                    return true;
                }
            }
            catch (CryptographicException)
            {
                encrypted = null;
                return false;
            }
        }
    }
}
