/*
 * Converts a raw CSV string into a typed value for a given DDS column.
 */
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public interface IDdsColumnValueHelper
    {
        object ConvertToTypedValue(IDdsColumn ddsColumn, string csvValue);
    }
}
