/*
 * Maps a source hierarchy to a DTO hierarchy. It stores the domain's code and builds the
 * hierarchy's own code from that domain code plus the hierarchy's owner code, code and release.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class HierarchyMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.Hierarchy Map(VELMELIN.OLDDPM.Model.Hierarchy hierarchy)
        {
            var dtoHier = new Model.Hierarchy();
            mapper.Map(hierarchy, dtoHier);
            dtoHier.ExternalCodes = hierarchy.ExternalCodes;
            var hierDomain = (Concept)hierarchy.Domain;
            var domainCode = new Code(hierDomain.Owner.Code, hierDomain.Code, hierDomain.Release);
            dtoHier.DomainCode = domainCode;

            // The domain triple is read back from domainCode, so both codes share the same owner,
            // code and release.
            dtoHier.Code = new DomCode(domainCode.ConceptOwner, domainCode.ConceptCode, domainCode.Release, hierarchy.Owner.Code, hierarchy.Code, hierarchy.Release);
            
            return dtoHier;
        }
    }
}
