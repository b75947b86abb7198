/*
 * Maps a string to a signed 128-bit number: the MD5 hash of its default-encoding bytes, read by
 * BigInteger as little-endian two's complement, so results may be negative.
 */
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ImportExport.XBRL.Model {
  public class HashCodeUtility {
    public BigInteger GetBigIntegerHashCode(string value) {
      BigInteger UIDBigInteger;

      using (var md5 = new MD5CryptoServiceProvider()) {
        byte[] strByte = Encoding.Default.GetBytes(value);
        byte[] byteArray = md5.ComputeHash(strByte);

        UIDBigInteger = new BigInteger(byteArray);
      }

      return UIDBigInteger;
    }
  }
}
