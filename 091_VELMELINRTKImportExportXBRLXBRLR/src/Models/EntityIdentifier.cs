/*
 * Holds an entity identifier and its scheme, with hashing and equality both based on an MD5 digest
 * of the identifier, a "||" separator and the scheme. The digest is computed on the first call to
 * GetHashCode or Equals and then reused.
 */
using System;
using System.Security.Cryptography;
using System.Numerics;
using System.Text;

namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Models
{
    /// <summary>
    /// Wrapper model for entity identifier.
    /// </summary>
    public sealed class EntityIdentifier
    {
        private readonly Lazy<int> _hashCode;

        public EntityIdentifier(string entityIdentifier, string identifierScheme)
        {
            Identifier = entityIdentifier;
            Scheme = identifierScheme;

            // Deferred so that MD5 runs only when a hash or comparison is first needed. It reads
            // the two properties assigned just above.
            _hashCode = new Lazy<int>(() =>
            {
                using MD5CryptoServiceProvider md5CryptoService = new MD5CryptoServiceProvider();
                BigInteger bigInteger = new BigInteger(md5CryptoService.ComputeHash(Encoding.Default.GetBytes(Identifier + "||" + Scheme)));
                return bigInteger.GetHashCode();
            });
        }

        public string Identifier { get; }

        public string Scheme { get; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Two instances count as equal when their cached digest-derived hashes match, so
            // identifier and scheme are not compared directly.
            return GetHashCode() == (obj as EntityIdentifier).GetHashCode();
        }

        public override int GetHashCode()
        {
            return _hashCode.Value;
        }

        public override string ToString()
        {
            return Identifier + "(" + Scheme + ")";
        }
    }
}
