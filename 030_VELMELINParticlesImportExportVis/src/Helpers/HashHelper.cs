/*
 * Hashes a string with the injected MD5 instance and returns the digest as Base64. The 16-byte
 * digest becomes a 24-character string. Encoding.Default means the bytes depend on the runtime's
 * default encoding.
 */
using System.Security.Cryptography;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers
{
  public class HashHelper : IHashHelper
  {
    private readonly MD5 _md5Implementation;

    public HashHelper(MD5 md5Implementation)
    {
      _md5Implementation = md5Implementation;
    }

    public string CreateMD5(string input)
    {
      byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
      byte[] hash = _md5Implementation.ComputeHash(inputBytes);

      return Convert.ToBase64String(hash);
    }
  }
}
