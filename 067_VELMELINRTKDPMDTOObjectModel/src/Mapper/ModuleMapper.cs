/*
 * Converts an old-model module into a DTO module whose code is qualified by the framework and
 * taxonomy parts the caller passes. ConceptMapper then copies the shared concept fields.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = Codes;
    using Model = Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class ModuleMapper
    {
        private ConceptMapper mapper = new ConceptMapper();

        public Model.Module Map(OldModel.Module srcModule, string frameworkCode, string frameworkOwner, string frameworkRelease, string taxonomyCode, string taxonomyVersion, string taxonomyOwner, string taxonomyRelease)
        {
            var destModule = new Model.Module();

            // FraTaxCode takes each owner before its code, and the taxonomy version sits between
            // the taxonomy code and its release.
            destModule.Code = new Codes.FraTaxCode(frameworkOwner, frameworkCode, frameworkRelease, taxonomyOwner, taxonomyCode, taxonomyVersion, taxonomyRelease, srcModule.Owner.Code, srcModule.Code, srcModule.Release);
            destModule.ExternalCodes = srcModule.ExternalCodes;

            mapper.Map(srcModule, destModule);

            return destModule;
        }
    }
}
