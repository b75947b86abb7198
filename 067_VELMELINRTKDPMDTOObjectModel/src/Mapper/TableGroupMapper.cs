/*
 * Converts an old-model table group into a DTO table group whose code is qualified by the
 * framework and taxonomy parts the caller supplies. ConceptMapper then copies the shared concept
 * fields.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = Codes;
    using Model = Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class TableGroupMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.TableGroup Map(OldModel.TableGroup srcTableGroup, string frameworkCode, string frameworkOwner, string frameworkRelease, string taxonomyCode, string taxonomyVersion, string taxonomyOwner, string taxonomyRelease)
        {
            Model.TableGroup destTableGroup = new Model.TableGroup();

            // The argument order is owner, code, release for the framework, then owner, code,
            // version, release for the taxonomy, then the group's own parts.
            destTableGroup.Code = new Codes.FraTaxCode(frameworkOwner, frameworkCode, frameworkRelease, taxonomyOwner, taxonomyCode, taxonomyVersion, taxonomyRelease, srcTableGroup.Owner.Code, srcTableGroup.Code, srcTableGroup.Release);
            destTableGroup.ExternalCodes = srcTableGroup.ExternalCodes;

            mapper.Map(srcTableGroup, destTableGroup);

            return destTableGroup;
        }
    }
}
