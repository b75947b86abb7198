/*
 * Contract for resolving a member value to its ID, optionally within a column.
 */
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface IMemberHelper
    {
        int? ResolveID(string value, IDDSColumn ddsColumn = null);
    }
}
