/*
 * Names one location as a table name and a column name within it.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Interface.Model
{
    public interface IAddress
    {
        string ColumnName { get; }

        string TableName { get; }
    }
}
