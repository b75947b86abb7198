/*
 * Identifies a concept by framework, taxonomy and table plus the concept's own owner, code and
 * release, and compares instances by value over thirteen strings. Equality checks the three table
 * fields, then casts to FraTaxCode, whose operator covers the taxonomy fields and passes on
 * through FraCode to Code, so a full match runs four operators.
 */
namespace VELMELIN.RTK.DPM.DTO.Codes
{
    public class FraTaxTabCode : FraTaxCode
    {
        /// <summary>
        /// The table arguments come after the taxonomy arguments and before the concept ones; all
        /// the others go to FraTaxCode.
        /// </summary>
        public FraTaxTabCode(string frameworkOwner, string frameworkCode, string frameworkRelease,
                    string taxonomyOwner, string taxonomyCode, string taxonomyVersion, string taxonomyRelease,
                    string tableOwner, string tableCode, string tableRelease,
                    string conceptOwner, string conceptCode, string releaseCode) :
            base(frameworkOwner, frameworkCode, frameworkRelease,
                taxonomyOwner, taxonomyCode, taxonomyVersion, taxonomyRelease,
                conceptOwner, conceptCode, releaseCode)
        {
            TableOwner = tableOwner;
            TableCode = tableCode;
            TableRelease = tableRelease;
        }

        public string TableOwner { get; }
        public string TableCode { get; }
        public string TableRelease { get; }

        /// <summary>
        /// If TableCode differs, the evaluation stops at the first clause; only when all three
        /// table fields match does the cast invoke FraTaxCode's operator for the remaining ten
        /// fields.
        /// </summary>
        public static bool operator ==(FraTaxTabCode a, FraTaxTabCode b)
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
            if (a.TableCode == b.TableCode
                && a.TableOwner == b.TableOwner
                && a.TableRelease == b.TableRelease
                && (FraTaxCode)a == (FraTaxCode)b)
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(FraTaxTabCode a, FraTaxTabCode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return (obj is FraTaxTabCode && this == (FraTaxTabCode)obj);
        }

        /// <summary>
        /// The hash is taken from Code's lazily computed value; table fields are not mixed in.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
