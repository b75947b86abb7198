/*
 * Categorisation that pairs a member with its dimension and domain. ToString appends the dimension
 * and domain ID, owner and code to the base member string, and ClosedHeaderElement matches pairs
 * by DimensionID.
 */
using System.Security.Cryptography;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public class DimensionMemberPair : ClosedHeaderElementCategorisation
    {
        public int DimensionID { get; internal set; }
        public string DimensionOwner { get; internal set; }
        public string DimensionCode { get; internal set; }
        public int DomainID { get; internal set; }
        public string DomainOwner { get; internal set; }
        public string DomainCode { get; internal set; }

        public override string ToString()
        {
            return $"{base.ToString()}|{DimensionID}|{DimensionOwner}|{DimensionCode}|{DomainID}|{DomainOwner}|{DomainCode}";
        }
    }
}
