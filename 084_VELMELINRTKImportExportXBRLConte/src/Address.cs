using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;
using System;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Model
{
    /// <summary>
    /// Table/column pair of a context address mapping; the constructor takes the column first.
    /// Equal pairs are equal, so the mapping's sets hold each address once.
    /// </summary>
    [Serializable()]
    public class Address : IAddress
    {
        public Address(string columnName, string tableName)
        {
            ColumnName = columnName;
            TableName = tableName;
        }

        public string ColumnName { get; }

        public string TableName { get; }

        public override bool Equals(object obj)
        {
            return obj is Address address && ColumnName == address.ColumnName && TableName == address.TableName;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(ColumnName, TableName);
        }
    }
}
