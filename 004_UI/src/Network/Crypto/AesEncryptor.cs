using System.IO;
using System.Security.Cryptography;

namespace Crypto
{
    /// <summary>
    /// AES-CBC with PKCS7 padding under the session key and IV exchanged with the gate; each
    /// frame is encrypted on its own.
    /// </summary>
    public sealed class AesEncryptor
    {
        private readonly Aes mAes;
        private readonly byte[] mIV;

        public AesEncryptor(byte[] key, byte[] iv)
        {
            mAes = Aes.Create();
            mAes.Key = key;
            mIV = (byte[])iv.Clone();
        }

        /// <summary>
        /// Writes the ciphertext of len bytes of arr from offset at the output's position and
        /// returns its length.
        /// </summary>
        public int Encrypt(byte[] arr, int offset, int len, MemoryStream output)
        {
            byte[] cipher = mAes.EncryptCbc(new System.ReadOnlySpan<byte>(arr, offset, len), mIV, PaddingMode.PKCS7);
            output.Write(cipher, 0, cipher.Length);
            return cipher.Length;
        }
    }
}
