/*
 * Looks up dimension labels in the cache that DTOHelperBase builds from the dimension repository,
 * keyed by database ID. An unknown ID throws KeyNotFoundException.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    using VELMELIN.RTK.DPM.DTO.Codes;
    using VELMELIN.RTK.DPM.DTO.Model;
    using VELMELIN.RTK.DPM.DTO.Repository;

    public sealed class DimensionHelper : DTOHelperBase<IDimension, Code>, IDimensionHelper
    {
        public DimensionHelper(IDimensionRepository dimensionRepository) : base(dimensionRepository)
        {
        }

        public string GetDimensionLabel(int dimensionID)
        {
            return Cache[dimensionID];
        }
    }
}
