/*
 * Converts an old-model hierarchy into a DTO metric hierarchy. ConceptMapper copies the concept
 * fields, and a DomCode puts the domain's owner, code and release in front of the hierarchy's own.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using Codes = VELMELIN.RTK.DPM.DTO.Codes;
    using Model = Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class MetricHierarchyMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.MetricHierarchy Map(OldModel.Hierarchy srcHierarchy)
        {
            var destHier = new Model.MetricHierarchy();

            mapper.Map(srcHierarchy, destHier);

            destHier.ExternalCodes = srcHierarchy.ExternalCodes;

            // The domain parts are read from the source hierarchy itself rather than passed in. If
            // Domain is not a Concept, the as-cast gives null and reading Owner throws.
            destHier.Code = new Codes.DomCode(
                (srcHierarchy.Domain as OldModel.Concept).Owner.Code,
                (srcHierarchy.Domain as OldModel.Concept).Code,
                (srcHierarchy.Domain as OldModel.Concept).Release,
                srcHierarchy.Owner.Code,
                srcHierarchy.Code,
                srcHierarchy.Release);

            return destHier;
        }
    }
}
