/*
 * Declares an index source, keyed by structure, that may return null and can be reset.
 */
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    public interface IRowIndexProvider
    {
        int? GetNextIndex(IDDSStructure ddsStructure);
        void Reset();
    }
}
