/*
 * Base for header categorisations, holding a member's ID, owner, code and release. ToString joins
 * ID, owner and code with '|' and leaves Release out.
 */
using System.Security.Cryptography;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public abstract class ClosedHeaderElementCategorisation
    {
        public int MemberID { get; set; }
        public string MemberOwner { get; set; }
        public string MemberCode { get; set; }
        public string Release { get; set; }

        public override string ToString()
        {
            return $"{MemberID}|{MemberOwner}|{MemberCode}";
        }
    }
}
