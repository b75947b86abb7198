/*
 * Holds one database location of a datapoint: a table id, a column name and the dimension members
 * qualifying it; equality is by reference.
 */
namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model
{
    public class Address : IAddress
    {
        public Address(int tableId, string columnName, IEnumerable<IDimensionMembers> dimensionMembers)
        {
            TableId = tableId;
            ColumnName = columnName;
            DimensionMembers = dimensionMembers;
        }

        public int TableId { get; }

        public string ColumnName { get; }

        public IEnumerable<IDimensionMembers> DimensionMembers { get; }
    }
}
