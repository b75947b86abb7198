/*
 * Maps one source hierarchy node to a DTO node, given the owning hierarchy's and domain's code,
 * owner and release as strings from the caller. The node code and member code are built from those
 * strings plus the node member's own owner code, code and release.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    internal class HierarchyNodeMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.HierarchyNode Map(VELMELIN.OLDDPM.Model.HierarchyNode hierarchyNode, string hierarchyCode, string hierarchyOwner, string hierarchyRelease
                                        , string domainCode, string domainOwner, string domainRelease)
        {
            var dtoHierarchyNode = new Model.HierarchyNode();
            
            dtoHierarchyNode.Code = new DomHierCode(domainOwner, domainCode, domainRelease, hierarchyOwner, hierarchyCode, hierarchyRelease, ((Concept)hierarchyNode.Member).Owner.Code, ((Concept)hierarchyNode.Member).Code, ((Concept)hierarchyNode.Member).Release);
            
            dtoHierarchyNode.ComparisonOperator = hierarchyNode.ComparisonOperator;            
            // The member's external codes take precedence; the node's own codes are used only when
            // the member's are null.
            dtoHierarchyNode.ExternalCodes = ((Concept)hierarchyNode.Member).ExternalCodes ?? hierarchyNode.ExternalCodes;
            dtoHierarchyNode.IsAbstract = hierarchyNode.isAbstract;
            dtoHierarchyNode.MemberCode = new DomCode(domainOwner, domainCode, domainRelease, ((Concept)hierarchyNode.Member).Owner.Code, ((Concept)hierarchyNode.Member).Code, ((Concept)hierarchyNode.Member).Release);
            dtoHierarchyNode.Weight = hierarchyNode.Weight;
            // Labels and description come from the node itself, not from its member.
            mapper.Map(hierarchyNode, dtoHierarchyNode);

            return dtoHierarchyNode;
        }

    }
}
