/*
 * Identifies a concept by a domain, a hierarchy and the concept's own owner, code and release, and
 * compares instances by value over all nine strings. Equality is layered: each level checks its
 * own fields, then casts to its base type so that type's operator checks the rest, ending in Code.
 * Hashing is left to Code.
 */
namespace VELMELIN.RTK.DPM.DTO.Codes
{
    public class DomHierCode : DomCode
    {
        /// <summary>
        /// The hierarchy arguments sit between the domain and concept arguments; the domain and
        /// concept values go to DomCode, which passes the concept values on to Code.
        /// </summary>
        public DomHierCode(string domainOwner, string domainCode, string domainRelease,
            string hierarchyOwner, string hierarchyCode, string hierarchyRelease,
            string conceptOwner, string conceptCode, string releaseCode) : base(domainOwner, domainCode, domainRelease, conceptOwner, conceptCode, releaseCode)
        {
            HierarchyCode = hierarchyCode;
            HierarchyOwner = hierarchyOwner;
            HierarchyRelease = hierarchyRelease;
        }

        public string HierarchyOwner { get; }
        public string HierarchyCode { get; }
        public string HierarchyRelease { get; }

        /// <summary>
        /// The operator is static, so it runs only when both operands are typed DomHierCode. If
        /// only HierarchyRelease differs, the first clause fails and DomCode's operator is never
        /// called.
        /// </summary>
        public static bool operator ==(DomHierCode a, DomHierCode b)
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
            if (a.HierarchyCode == b.HierarchyCode
                && a.HierarchyOwner == b.HierarchyOwner
                && a.HierarchyRelease == b.HierarchyRelease
                && (DomCode)a == (DomCode)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(DomHierCode a, DomHierCode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return (obj is DomHierCode && this == (DomHierCode)obj);
        }

        /// <summary>
        /// The hierarchy fields do not enter the hash directly; the value comes from Code's lazily
        /// cached hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
