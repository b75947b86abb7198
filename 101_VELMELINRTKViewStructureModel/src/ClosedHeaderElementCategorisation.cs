/*
 * Base for header categorisations holding a member ID, owner and code; ToString joins them with |,
 * giving for instance 12|owner|code.
 */
using System;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [Serializable]
    public abstract class ClosedHeaderElementCategorisation : IClosedHeaderElementCategorisation
    {
        public int MemberID { get; set; }
        public string MemberOwner { get; set; }
        public string MemberCode { get; set; }

        public override string ToString()
        {
            return string.Join("|", MemberID, MemberOwner, MemberCode);
        }
    }
}
