/*
 * Contract for turning text into Base64 ciphertext and back.
 */
namespace VELMELIN.Particles.Licensing.LicenseFile.Helpers
{
    public interface IEncryptionHelper
    {
        string Encrypt(string valueToEncrypt);

        string Decrypt(string base64valueToDecrypt);
    }
}
