using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMappingV2.DatabaseProvider.Models
{
    /// <summary>
    /// Represents Address in the database
    /// </summary>
    internal class Address : IAddress
    {
        /// <summary>
        /// Dimensions is stored as given; equality and hashing ignore it and the other fields.
        /// </summary>
        public Address(int addressID, int tableID, string columnName, IEnumerable<IDimension> dimensions)
        {
            AddressID = addressID;
            TableID = tableID;
            ColumnName = columnName;
            Dimensions = dimensions;
        }

        /// <summary>
        /// Gets the Address ID.
        /// </summary>
        public int AddressID { get; }

        /// <summary>
        /// Gets the Table ID.
        /// </summary>
        public int TableID { get; }

        /// <summary>
        /// Gets the Column name.
        /// </summary>
        public string ColumnName { get; }

        /// <summary>
        /// Gets the Dimensions.
        /// </summary>
        public IEnumerable<IDimension> Dimensions { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Equality compares only AddressID, since GetHashCode returns it; two addresses with
            // the same ID but different table or column count as equal.
            return GetHashCode() == ((Address)obj).GetHashCode();
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return AddressID;
        }
    }
}
