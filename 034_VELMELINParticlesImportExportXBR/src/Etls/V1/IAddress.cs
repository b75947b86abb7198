/*
 * Exposes a read-only pair of table name and column name, both strings.
 */
namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V1
{
    public interface IAddress
    {
        string ColumnName { get; }

        string TableName { get; }
    }
}
