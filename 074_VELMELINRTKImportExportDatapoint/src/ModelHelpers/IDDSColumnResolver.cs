/*
 * Contract for finding the structure column that a table code and its ordinates address.
 */
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface IDDSColumnResolver
    {
        IDDSColumn ResolveDDSColumn(string tableCode, string rowCode, string columnCode, string sheetCode, int? dimensionID);
    }
}
