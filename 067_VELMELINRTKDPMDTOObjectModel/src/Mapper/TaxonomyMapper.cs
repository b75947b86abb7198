/*
 * Converts an old-model taxonomy into a DTO taxonomy qualified by the caller's framework parts. It
 * copies the version, publication date and technical standard before ConceptMapper fills the
 * shared concept fields.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = Codes;
    using Model = Model;
    using OldModel = OLDDPM.Model;

    public class TaxonomyMapper
    {
        private ConceptMapper mapper = new ConceptMapper();
        public Model.Taxonomy Map(OldModel.Taxonomy srcTaxonomy, string frameworkCode, string frameworkOwner, string frameworkRelease)
        {
            var destTaxonomy = new Model.Taxonomy();

            destTaxonomy.Code = new Codes.FraCode(frameworkOwner, frameworkCode, frameworkRelease, srcTaxonomy.Owner.Code, srcTaxonomy.Code, srcTaxonomy.Release);
            destTaxonomy.ExternalCodes = srcTaxonomy.ExternalCodes;
            // A null publication date stays null; any other value is copied through as a nullable
            // DateTime.
            destTaxonomy.PublicationDate = srcTaxonomy.PublicationDate is null ? (System.DateTime?)null : srcTaxonomy.PublicationDate;
            destTaxonomy.TechnicalStandard = srcTaxonomy.TechnicalStandard;
            destTaxonomy.Version = srcTaxonomy.Version;

            mapper.Map(srcTaxonomy, destTaxonomy);

            return destTaxonomy;
        }
    }
}
