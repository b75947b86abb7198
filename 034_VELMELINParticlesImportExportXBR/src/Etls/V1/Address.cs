/*
 * Immutable record pairing a column name with a table name, used as a key when matching fact
 * columns to database addresses.
 */
namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1
{
    public sealed record Address : IAddress
    {
        public Address(string columnName, string tableName)
        {
            ColumnName = columnName;
            TableName = tableName;
        }

        public string ColumnName { get; }

        public string TableName { get; }

        public override int GetHashCode()
        {
            // Record equality compares both names; the hash XORs the two name hashes and
            // multiplies by the column hash, and throws if either name is null.
            return (ColumnName.GetHashCode() ^ TableName.GetHashCode()) * ColumnName.GetHashCode();
        }
    }
}
