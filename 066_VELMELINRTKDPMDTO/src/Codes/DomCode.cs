namespace VELMELIN.RTK.DPM.DTO.Codes
{
    /// <summary>
    /// Concept key nested in a domain: the domain's owner, code and release, plus the concept's own
    /// three.
    /// </summary>
    public class DomCode : Code
    {
        /// <summary>
        /// All six arguments are positional strings, so a swapped order still compiles; domain
        /// parts come first and concept parts last.
        /// </summary>
        public DomCode(string domainOwner, string domainCode, string domainRelease,
            string conceptOwner, string conceptCode, string releaseCode) : base(conceptOwner, conceptCode, releaseCode)
        {
            DomainOwner = domainOwner;
            DomainCode = domainCode;
            DomainRelease = domainRelease;
        }

        public string DomainOwner { get; }
        public string DomainCode { get; }
        public string DomainRelease { get; }

        /// <summary>
        /// The cast to Code selects the base operator; without it the call would resolve back to
        /// this overload and recurse.
        /// </summary>
        public static bool operator ==(DomCode a, DomCode b)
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
            if (a.DomainOwner == b.DomainOwner
                && a.DomainCode == b.DomainCode
                && a.DomainRelease == b.DomainRelease
                && (Code)a == (Code)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(DomCode a, DomCode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return (obj is DomCode && this == (DomCode)obj);
        }

        public override int GetHashCode()
        {
            // Reuses the base hash, so domain fields never affect it.
            return base.GetHashCode();
        }
    }
}
