/*
 * Identifies a concept by a framework, a taxonomy and the concept's own owner, code and release,
 * and compares instances by value over all ten strings. The taxonomy level adds a Version
 * alongside owner, code and release. Equality checks the four taxonomy fields, then casts to
 * FraCode so that operator checks the framework fields, and FraCode in turn defers to Code.
 */
namespace VELMELIN.RTK.DPM.DTO.Codes
{
    public class FraTaxCode : FraCode
    {
        /// <summary>
        /// The taxonomy arguments come between the framework and concept arguments and stay here;
        /// all the others go to FraCode.
        /// </summary>
        public FraTaxCode(string frameworkOwner, string frameworkCode, string frameworkRelease,
            string taxonomyOwner, string taxonomyCode, string taxonomyVersion, string taxonomyRelease,
            string conceptOwner, string conceptCode, string releaseCode) : base(frameworkOwner, frameworkCode, frameworkRelease, conceptOwner, conceptCode, releaseCode)
        {
            TaxonomyOwner = taxonomyOwner;
            TaxonomyCode = taxonomyCode;
            TaxonomyVersion = taxonomyVersion;
            TaxonomyRelease = taxonomyRelease;
        }

        public string TaxonomyOwner { get; }
        public string TaxonomyCode { get; }
        public string TaxonomyVersion { get; }
        public string TaxonomyRelease { get; }

        /// <summary>
        /// Both TaxonomyVersion and TaxonomyRelease must match. If two codes agree everywhere
        /// except a version of 1 against 2, they are unequal, and the FraCode check is skipped by
        /// the short-circuit.
        /// </summary>
        public static bool operator ==(FraTaxCode a, FraTaxCode b)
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
            if (a.TaxonomyCode == b.TaxonomyCode
                && a.TaxonomyOwner == b.TaxonomyOwner
                && a.TaxonomyRelease == b.TaxonomyRelease
                && a.TaxonomyVersion == b.TaxonomyVersion
                && (FraCode)a == (FraCode)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(FraTaxCode a, FraTaxCode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return (obj is FraTaxCode && this == (FraTaxCode)obj);
        }

        /// <summary>
        /// The hash comes from Code's cached value, so taxonomy fields do not change it directly.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
