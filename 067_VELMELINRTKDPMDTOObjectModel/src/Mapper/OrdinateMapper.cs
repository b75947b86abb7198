/*
 * Converts an old-model ordinate into a DTO ordinate whose code is qualified by the framework,
 * taxonomy, table and axis parts the caller supplies. Concept fields go through ConceptMapper, and
 * dimensional categorisations go through their own mapper.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = VELMELIN.RTK.DPM.DTO.Codes;
    using Model = VELMELIN.RTK.DPM.DTO.Model;
    using OMModel = VELMELIN.RTK.DPM.DTO.ObjectModel.Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class OrdinateMapper
    {
        ConceptMapper conceptMapper = new ConceptMapper();
        DimensionalCategorisationMapper dimensionalCategorisationMapper = new DimensionalCategorisationMapper();

        public Model.IOrdinate Map(OldModel.Ordinate srcOrdinate, string frameworkCode, string frameworkOwner, string frameworkRelease, string taxonomyCode, string taxonomyVersion, string taxonomyOwner, string taxonomyRelease, string tableCode, string tableOwner, string tableRelease, string axisCode, string axisOwner, string axisRelease)
        {
            var ordinate = new OMModel.Ordinate();

            conceptMapper.Map(srcOrdinate, ordinate);
            ordinate.RowColumnCode = srcOrdinate.ExternalCodes["RC"];
            // The row/column code read from the RC external code becomes the ordinate's own code
            // part. For example, an RC code of 0010 gives 0010 as the last part, while a null or
            // empty one falls back to srcOrdinate.Code.
            ordinate.Code = new Codes.FraTaxTabAxisCode(frameworkOwner, frameworkCode, frameworkRelease, taxonomyOwner, taxonomyCode, taxonomyVersion, taxonomyRelease, tableOwner, tableCode, tableRelease, axisOwner, axisCode, axisRelease, srcOrdinate.Owner.Code, string.IsNullOrEmpty(ordinate.RowColumnCode) ? srcOrdinate.Code : ordinate.RowColumnCode, srcOrdinate.Release);
            ordinate.DimensionalCategorisations = dimensionalCategorisationMapper.Map(srcOrdinate.DimensionalCategorizations);
            ordinate.ExternalCodes = srcOrdinate.ExternalCodes;
            ordinate.IsAbstract = srcOrdinate.isAbstract;

            return ordinate;
        }
    }
}
