/*
 * Declares conversion of one column of a repository row into an untyped object value.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    public interface IValueConverter
    {
        object GetValue(IDDSColumn column, IDDSRow ddsRow);
    }
}
