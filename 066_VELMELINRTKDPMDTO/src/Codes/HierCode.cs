namespace VELMELIN.RTK.DPM.DTO.Codes
{
    /// <summary>
    /// Concept key scoped by a hierarchy alone. It sits outside the DomCode line, so it has no
    /// domain fields.
    /// </summary>
    public class HierCode : Code
    {
        /// <summary>
        /// Hierarchy parts come first and concept parts last; all are positional strings.
        /// </summary>
        public HierCode(string hierarchyOwner, string hierarchyCode, string hierarchyRelease,
            string conceptOwner, string conceptCode, string releaseCode) : base(conceptOwner, conceptCode, releaseCode)
        {
            HierarchyOwner = hierarchyOwner;
            HierarchyCode = hierarchyCode;
            HierarchyRelease = hierarchyRelease;
        }

        public string HierarchyOwner { get; }
        public string HierarchyCode { get; }
        public string HierarchyRelease { get; }

        /// <summary>
        /// Casting to Code selects the base operator rather than recursing into this one.
        /// </summary>
        public static bool operator ==(HierCode a, HierCode b)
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
            if (a.HierarchyOwner == b.HierarchyOwner
                && a.HierarchyCode == b.HierarchyCode
                && a.HierarchyRelease == b.HierarchyRelease
                && (Code)a == (Code)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(HierCode a, HierCode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return (obj is HierCode && this == (HierCode)obj);
        }

        public override int GetHashCode()
        {
            // Hierarchy fields never affect the hash.
            return base.GetHashCode();
        }
    }
}
