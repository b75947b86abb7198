namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models
{
    /// <summary>
    /// Represents a Member in the database
    /// </summary>
    internal class Member : IMember
    {
        /// <summary>
        /// The ID alone decides equality; XBRLCode is carried only for output.
        /// </summary>
        public Member(int memberID, string xbrlCode)
        {
            MemberID = memberID;
            XBRLCode = xbrlCode;
        }

        /// <summary>
        /// Gets the Member ID.
        /// </summary>
        public int MemberID { get; }

        /// <summary>
        /// Gets the XBRL code.
        /// </summary>
        public string XBRLCode { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Members with the same MemberID are equal even if their codes differ.
            return GetHashCode() == ((Member)obj).GetHashCode();
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return MemberID;
        }
    }
}
