using System;

namespace VELMELIN.RTK.DPM.DTO.Codes
{
	/// <summary>
	/// Key of owner, code and release, compared by value. The properties are get-only, so a key
	/// never changes after construction and its hash can be cached.
	/// </summary>
	public class Code
    {
        public Code(string conceptOwner, string conceptCode, string release)
        {
            ConceptOwner = conceptOwner;
            ConceptCode = conceptCode;
            Release = release;

            // Lazy defers the MD5 work until the first hash request and, in its default mode, runs
            // it at most once even across threads.
            hashcode = new Lazy<int>(CalculateHashcode);
        }

        public string ConceptOwner { get; }
        public string ConceptCode { get; }
        public string Release { get; }

        /// <summary>
        /// Strings compare ordinally and case-sensitively, and two null fields count as equal.
        /// </summary>
        public static bool operator ==(Code a, Code b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Now we know neither a nor b is null and compare the values
            if (a.ConceptOwner == b.ConceptOwner
                && a.ConceptCode == b.ConceptCode
                && a.Release == b.Release)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(Code a, Code b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Matches obj of this type or any derived type, comparing only these three fields.
            return (obj is Code && this == (Code)obj);
        }

        public override int GetHashCode()
        {
            return this.hashcode.Value;
        }
        private Lazy<int> hashcode;
        private int CalculateHashcode()
        {
            // The hash comes from the ToString() text, so equal keys must render the same text.
            // Encoding.Default follows the machine's code page, so do not persist the value or
            // share it between machines.
            using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                // Combined hashcode
                string s = this.ToString();
                var bytes = System.Text.Encoding.Default.GetBytes(s);
                var hash = md5.ComputeHash(bytes);
                // The following requires System.Numerics for BigInteger (and an appropriate Reference to be able to run)
                System.Numerics.BigInteger bigInt = new System.Numerics.BigInteger(hash);
                // BigInteger reads the 16 hash bytes as a little-endian signed number, and that
                // number is folded to an int.
                return bigInt.GetHashCode();
            }
        }
    }
}
