/*
 * Decrypts a fixed 80-byte buffer with AES in CBC mode under static key and IV arrays and returns
 * the plaintext as ASCII text. It also supplies a connection-string template. The key, IV and
 * ciphertext are static properties shared by every instance, and their getters hand out the same
 * arrays, so any code that writes into them changes what every instance decrypts.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.Utilities
{
    public class BaseInfo
    {
        /// <summary>
        /// A 32-byte key selects AES-256; the array is created once, so only its contents can
        /// change.
        /// </summary>
        public static byte[] Key { get; } = new byte[32];

        public static byte[] IV { get; } = new byte[16];

        /// <summary>
        /// 80 bytes is a whole number of 16-byte AES blocks, which CBC decryption requires of its
        /// input.
        /// </summary>
        public static byte[] Value { get; } = new byte[80];

        #region Public Methods and Operators

        public string GetInformation()
        {
            using (Aes myAes = Aes.Create())
            {
                myAes.Key = Key;
                myAes.IV = IV;
                myAes.Mode = CipherMode.CBC;
                // PKCS7 padding is stripped from the last block; invalid padding makes the read
                // throw a CryptographicException.
                myAes.Padding = PaddingMode.PKCS7;
                // Decrypt the bytes to a string.
                using (ICryptoTransform decryptor = myAes.CreateDecryptor(Key, IV))
                {
                    using (MemoryStream msDecrypt = new MemoryStream(Value))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            // ASCII decoding turns bytes above 127 into '?', so only 7-bit text
                            // comes back unchanged.
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt, Encoding.ASCII))
                            {

                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                return srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
        }

        public string GetConnString()
        {
            // The string is constant; a caller fills {0} and {1} with string.Format.
            return "Data Source={0}; Password={1};" + "foreign_keys=1;";
        }
        #endregion
    }
}
