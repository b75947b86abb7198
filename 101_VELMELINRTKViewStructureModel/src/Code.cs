/*
 * Holds an immutable ten-part identifier made of framework, taxonomy and table owner, code and
 * release strings, plus a taxonomy version. Equality compares all ten strings one by one. The hash
 * mixes their string hashes and is worked out once, then cached, which holds because no property
 * can change after construction.
 */
using System;
using System.Security.Cryptography;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [Serializable]
    public class Code : ICode
    {
        /// <summary>
        /// Cache for GetHashCode; null until the first call, after which the stored value is
        /// returned on every later call.
        /// </summary>
        private int? hashCode = null;

        public Code(string frameworkOwner, string frameworkCode, string frameworkRelease, string taxonomyOwner, string taxonomyCode, string taxonomyVersion, string taxonomyRelease,
                string tableOwner, string tableCode, string tableRelease)
        {
            FrameworkOwner = frameworkOwner;
            FrameworkCode = frameworkCode;
            FrameworkRelease = frameworkRelease;
            TaxonomyOwner = taxonomyOwner;
            TaxonomyCode = taxonomyCode;
            TaxonomyVersion = taxonomyVersion;
            TaxonomyRelease = taxonomyRelease;
            TableOwner = tableOwner;
            TableCode = tableCode;
            TableRelease = tableRelease;
        }

        public string FrameworkOwner { get; }
        public string FrameworkCode { get; }
        public string FrameworkRelease { get; }
        public string TaxonomyOwner { get; }
        public string TaxonomyCode { get; }
        public string TaxonomyVersion { get; }
        public string TaxonomyRelease { get; }
        public string TableOwner { get; }
        public string TableCode { get; }
        public string TableRelease { get; }

        /// <summary>
        /// Only another Code whose ten strings are all equal by ordinal comparison matches; any
        /// other type, including null, returns false, as does any exception thrown while comparing.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj is Code)
                {
                    var other = (Code)obj;
                    return FrameworkOwner == other.FrameworkOwner && FrameworkCode == other.FrameworkCode && FrameworkRelease == other.FrameworkRelease
                        && TaxonomyOwner == other.TaxonomyOwner && TaxonomyCode == other.TaxonomyCode && TaxonomyVersion == other.TaxonomyVersion
                        && TaxonomyRelease == other.TaxonomyRelease && TableOwner == other.TableOwner && TableCode == other.TableCode
                        && TableRelease == other.TableRelease;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            if (hashCode.HasValue)
            {
                return hashCode.Value;
            }

            var w0 = (FrameworkOwner).GetHashCode();
            var w1 = (FrameworkCode).GetHashCode();
            var w2 = (TaxonomyOwner).GetHashCode();
            var w3 = (TaxonomyCode).GetHashCode();
            var w4 = (TableOwner).GetHashCode();
            var w5 = (TableCode).GetHashCode();
            var w6 = (TaxonomyVersion).GetHashCode();
            var w7 = (TaxonomyRelease).GetHashCode();
            var w8 = (TableRelease).GetHashCode();
            var w9 = (FrameworkRelease).GetHashCode();

            // Each step XORs in the next part's hash and then multiplies by it, so the order of
            // parts matters: with w0 = 1 and w1 = 2 the first step gives (1 ^ 2) * 2 = 6.
            // Unchecked lets the products wrap around instead of throwing on overflow.
            hashCode = unchecked((((((((((((((((((w0 ^ w1) * w1) ^ w2) * w2) ^ w3) * w3) ^ w4) * w4) ^ w5) * w5) ^ w6) * w6) ^ w7) * w7) ^ w8) * w8) ^ w9) * w9);
            return hashCode.Value;
        }
    }
}
