/*
 * Identifies a concept by framework, taxonomy, table and axis plus the concept's own owner, code
 * and release, and compares instances by value over sixteen strings. It is the deepest class in
 * this chain: equality checks the axis fields, then casts to FraTaxTabCode, whose operator goes on
 * through FraTaxCode and FraCode down to Code, so five operators run when everything matches.
 */
namespace VELMELIN.RTK.DPM.DTO.Codes
{
    public class FraTaxTabAxisCode : FraTaxTabCode
    {
        /// <summary>
        /// The axis arguments come after the table arguments and before the concept ones;
        /// everything except the axis values is passed to FraTaxTabCode unchanged.
        /// </summary>
        public FraTaxTabAxisCode(string frameworkOwner, string frameworkCode, string frameworkRelease,
            string taxonomyOwner, string taxonomyCode, string taxonomyVersion, string taxonomyRelease,
            string tableOwner, string tableCode, string tableRelease,
            string axisOwner, string axisCode, string axisRelease,
            string conceptOwner, string conceptCode, string releaseCode) :
            base(frameworkOwner, frameworkCode, frameworkRelease, taxonomyOwner, taxonomyCode, taxonomyVersion, taxonomyRelease, tableOwner, tableCode, tableRelease, conceptOwner, conceptCode, releaseCode)
        {
            AxisOwner = axisOwner;
            AxisCode = axisCode;
            AxisRelease = axisRelease;
        }

        public string AxisOwner { get; }
        public string AxisCode { get; }
        public string AxisRelease { get; }

        /// <summary>
        /// Axis fields are compared first; a single mismatch there returns false before any of the
        /// four base operators run.
        /// </summary>
        public static bool operator ==(FraTaxTabAxisCode a, FraTaxTabAxisCode b)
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
            if (a.AxisCode == b.AxisCode
                && a.AxisOwner == b.AxisOwner
                && a.AxisRelease == b.AxisRelease
                && (FraTaxTabCode)a == (FraTaxTabCode)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(FraTaxTabAxisCode a, FraTaxTabAxisCode b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The type test means an argument that is only a FraTaxTabCode, not this subtype, always
        /// compares unequal here.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is FraTaxTabAxisCode && this == (FraTaxTabAxisCode)obj);
        }

        /// <summary>
        /// The hash still comes from Code alone, so axis values have no direct part in it.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
