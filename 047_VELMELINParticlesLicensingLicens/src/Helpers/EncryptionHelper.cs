/*
 * Encrypts and decrypts text with AES using one key and IV, which are fixed at construction and
 * reused for every call. Encrypt turns text into bytes, transforms them and returns Base64;
 * Decrypt reverses each of these steps in the opposite order. The instance owns the AES provider
 * and releases it in Dispose.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public sealed class EncryptionHelper : IEncryptionHelper, IDisposable
    {
        #region Properties

        private const string AES_KEY = "<BASE64_AES_KEY>";

        /// <summary>
        /// Must decode to 16 bytes, the AES block size, or setting the IV in the constructor
        /// throws.
        /// </summary>
        private const string AES_IV = "t6g1pwbfK80gA9PNJlt3bA==";

        private readonly AesCryptoServiceProvider _aesCryptoServiceProvider;

        #endregion

        #region Constructor
        /// <summary>
        /// The key must decode to 16, 24 or 32 bytes; other lengths make setting Key throw, and
        /// invalid Base64 throws FormatException here.
        /// </summary>
        public EncryptionHelper(string base64key = AES_KEY, string base64iv = AES_IV)
        {
            _aesCryptoServiceProvider = new AesCryptoServiceProvider();
            _aesCryptoServiceProvider.Key = Convert.FromBase64String(base64key);
            _aesCryptoServiceProvider.IV = Convert.FromBase64String(base64iv);
        }

        #endregion
        #region IEncryptionHelper
        public string Encrypt(string valueToEncrypt)
        {
            var keyToValue = Encoding.Default.GetBytes(valueToEncrypt);

            // A new transform is created and disposed on each call, so repeated calls on one
            // instance start from the same IV.
            using (var cryptoTransform = _aesCryptoServiceProvider.CreateEncryptor())
            {
                return Convert.ToBase64String(cryptoTransform.TransformFinalBlock(keyToValue, 0, keyToValue.Count()));
            }
        }

        public string Decrypt(string base64valueToDecrypt)
        {
            var keyToValue = Convert.FromBase64String(base64valueToDecrypt);

            using (var cryptoTransform = _aesCryptoServiceProvider.CreateDecryptor())
            {
                // Uses the same text encoding as Encrypt, so Decrypt(Encrypt(s)) returns s; wrong
                // key or corrupted input fails padding removal and throws.
                return Encoding.Default.GetString(cryptoTransform.TransformFinalBlock(keyToValue, 0, keyToValue.Count()));
            }
        }

        #endregion
        #region IDisposable
        public void Dispose()
        {
            _aesCryptoServiceProvider.Dispose();
        }
        #endregion
    }
}
