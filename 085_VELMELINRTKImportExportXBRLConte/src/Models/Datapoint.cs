using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models
{
    /// <summary>
    /// Represents a Datapoint in the database
    /// </summary>
    internal class Datapoint : IDatapoint
    {
        /// <summary>
        /// Addresses is kept as the caller's enumerable; the providers here always pass a
        /// materialised list.
        /// </summary>
        public Datapoint(int datapointID, IEnumerable<IAddress> addresses)
        {
            DatapointID = datapointID;
            Addresses = addresses;
        }

        /// <summary>
        /// Gets the Datapoint ID.
        /// </summary>
        public int DatapointID { get; }

        /// <summary>
        /// Gets the Addresses.
        /// </summary>
        public IEnumerable<IAddress> Addresses { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Two datapoints are equal whenever their IDs match, regardless of their addresses.
            return GetHashCode() == ((Datapoint)obj).GetHashCode();
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return DatapointID;
        }
    }
}
