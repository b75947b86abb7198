using System;
using System.Linq;
using System.Security.Cryptography;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [Serializable]
    public class DimensionMemberPair : ClosedHeaderElementCategorisation, IDimensionMemberPair
    {
        public int DimensionID { get; internal set; }
        public string DimensionOwner { get; internal set; }
        public string DimensionCode { get; internal set; }

        public int DomainID { get; internal set; }
        public string DomainOwner { get; internal set; }
        public string DomainCode { get; internal set; }

        /// <summary>
        /// Only this assembly can set the parts. Output example: "3|X|m1|5|X|A|7|X|B" for member 3
        /// X/m1, dimension 5 X/A and domain 7 X/B.
        /// </summary>
        public override string ToString()
        {
            return string.Join("|", base.ToString(), DimensionID, DimensionOwner, DimensionCode, DomainID, DomainOwner, DomainCode);
        }
    }
}
