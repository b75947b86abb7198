/*
 * Declares a contract that turns a text value, optionally read under a column, into a dimension.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface IDimensionResolver
    {
        IDimension Resolve(string value, IDdsColumn column = null);
    }
}
