using System.IO;
using System.Security.Cryptography;

namespace Crypto
{
    /// <summary>
    /// The inverse of AesEncryptor: AES-CBC with PKCS7 padding, one frame at a time.
    /// </summary>
    public sealed class AesDecryptor
    {
        private readonly Aes mAes;
        private readonly byte[] mIV;

        public AesDecryptor(byte[] key, byte[] iv)
        {
            mAes = Aes.Create();
            mAes.Key = key;
            mIV = (byte[])iv.Clone();
        }

        /// <summary>
        /// Writes the plaintext of size bytes of buffer from offset at the output's position.
        /// </summary>
        public void Decrypt(byte[] buffer, MemoryStream output, int offset, int size)
        {
            byte[] plain = mAes.DecryptCbc(new System.ReadOnlySpan<byte>(buffer, offset, size), mIV, PaddingMode.PKCS7);
            output.Write(plain, 0, plain.Length);
        }
    }
}
