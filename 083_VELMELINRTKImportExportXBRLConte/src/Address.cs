/*
 * Holds one table-and-column pair that a context and metric map to; both values are set in the
 * constructor and read-only afterwards.
 */
using VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.DatabaseProvider
{
    internal class Address : IAddress
    {
        public Address(string table, string column)
        {
            ColumnName = column;
            TableName = table;
        }
        public string ColumnName { get; }

        public string TableName { get; }
    }
}
