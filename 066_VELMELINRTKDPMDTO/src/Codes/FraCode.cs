namespace VELMELIN.RTK.DPM.DTO.Codes
{
    /// <summary>
    /// Concept key scoped by a framework's owner, code and release.
    /// </summary>
    public class FraCode : Code
    {
        /// <summary>
        /// Framework parts come first and concept parts last; all are positional strings, so a
        /// misordered call still compiles.
        /// </summary>
        public FraCode(string frameworkOwner, string frameworkCode, string frameworkRelease,
            string conceptOwner, string conceptCode, string releaseCode) : base(conceptOwner, conceptCode, releaseCode)
        {
            FrameworkCode = frameworkCode;
            FrameworkOwner = frameworkOwner;
            FrameworkRelease = frameworkRelease;
        }

        public string FrameworkOwner { get; }
        public string FrameworkCode { get; }
        public string FrameworkRelease { get; }

        /// <summary>
        /// Casting to Code before comparing selects the base operator instead of recursing into
        /// this one.
        /// </summary>
        public static bool operator ==(FraCode a, FraCode b)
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
            if (a.FrameworkCode == b.FrameworkCode
                && a.FrameworkOwner == b.FrameworkOwner
                && a.FrameworkRelease == b.FrameworkRelease
                && (Code)a == (Code)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(FraCode a, FraCode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return (obj is FraCode && this == (FraCode)obj);
        }

        public override int GetHashCode()
        {
            // Framework fields never change the hash; only the base computation does.
            return base.GetHashCode();
        }
    }
}
