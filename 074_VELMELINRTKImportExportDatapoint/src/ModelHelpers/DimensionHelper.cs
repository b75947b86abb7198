/*
 * Resolves dimension IDs through the shared label and qualified-name caches; the qualified name is
 * the owner, "_dim:" and the concept code, so owner X with code Y gives X_dim:Y.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public sealed class DimensionHelper : DTOHelperBase<IDimension, Code, DimensionHelper>, IDimensionHelper
    {
        public DimensionHelper(IDimensionRepository repository) : base(repository)
        {
        }

        public override string GetQName(IConcept<Code> concept)
            => concept.Code.ConceptOwner + "_dim:" + concept.Code.ConceptCode;
    }
}
