using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models
{
    /// <summary>
    /// Represents a Dimension in the database
    /// </summary>
    internal class Dimension : IDimension
    {
        /// <summary>
        /// Members is kept as given and plays no part in equality.
        /// </summary>
        public Dimension(int dimensionID, string xbrlCode, IEnumerable<IMember> members)
        {
            DimensionID = dimensionID;
            XBRLCode = xbrlCode;
            Members = members;
        }

        /// <summary>
        /// Gets the Dimension ID.
        /// </summary>
        public int DimensionID { get; }

        /// <summary>
        /// Gets the XBRL code.
        /// </summary>
        public string XBRLCode { get; }

        /// <summary>
        /// Gets the Dimension Members.
        /// </summary>
        public IEnumerable<IMember> Members { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Equality rests on DimensionID alone through GetHashCode, so the code and members are
            // not compared.
            return GetHashCode() == ((Dimension)obj).GetHashCode();
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return DimensionID;
        }
    }
}
