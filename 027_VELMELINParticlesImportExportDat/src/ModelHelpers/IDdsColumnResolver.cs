/*
 * Declares a contract that finds the column of a table structure from row, column and sheet codes
 * plus a dimension.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface IDdsColumnResolver
    {
        IDdsColumn ResolveDdsColumn(string rowCode, string columnCode, string sheetCode, IDimension dimension, IDdsStructure ddsStructure);
    }
}
