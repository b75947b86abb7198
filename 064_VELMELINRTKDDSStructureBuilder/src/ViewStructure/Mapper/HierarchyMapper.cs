/*
 * Builds trees of MemberElement either from a stored hierarchy or from a chain of sheet-axis
 * ordinates. MapHierarchyMembers picks the starting nodes: the hierarchy's roots, one given
 * member, or that member's children. MapNodeTree then recurses through repository child lookups
 * and hands each node, with its mapped children and depth, to MemberMapper.
 * MapFromClosedSheetAxisOrdinates does the same over ordinates, reading member data from each
 * ordinate's dimensional categorisations.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{
    class HierarchyMapper
    {
        private IHierarchyNodeRepository nodeRepository;
        private MemberMapper memberMapper;

        internal HierarchyMapper(IHierarchyNodeRepository nodeRepository)
        {
            this.nodeRepository = nodeRepository;
            this.memberMapper = new MemberMapper();
        }

        internal IEnumerable<MemberElement> MapHierarchyMembers(bool isMemberIncluded, DomCode hierarchyCode, DomCode memberCode, Code dimensionCode = null, int? dimensionID = null, Code domainCode = null, int? domainID = null)
        {
            // Without a dimension, every mapped member carries a null dimension owner and code.
            if (dimensionCode == null) dimensionCode = new Code(null,null,null);
            // The default domain takes the hierarchy code's domain owner and domain code, but uses
            // its Release rather than its DomainRelease.
            if (domainCode == null) domainCode = new Code(hierarchyCode.DomainOwner,hierarchyCode.DomainCode,hierarchyCode.Release);
            
            // With no member code, the whole hierarchy is mapped from its root nodes, each at
            // level 0.
            if (memberCode == null)
            {
                var parentNodes = nodeRepository.GetRootHierarchyNodes(hierarchyCode);
            
                return MapNodeTree(parentNodes, hierarchyCode, dimensionCode, dimensionID, domainCode,domainID);
            }
            else if (isMemberIncluded) //case parent's summary is right away the A1
            {
                // The given member becomes the single level-0 element, with its descendants below
                // it.
                var parentNode = GetHierarchyNode(hierarchyCode, memberCode);

                return MapNodeTree(new List<IHierarchyNode>() { parentNode }, hierarchyCode, dimensionCode, dimensionID, domainCode,domainID);
            }
            else//case parent's summary is the one of the members children 
            {
                // The member itself is left out, and its direct children become the level-0
                // elements.
                var parentNodes = GetChildNodes(hierarchyCode, memberCode);

                return MapNodeTree(parentNodes, hierarchyCode, dimensionCode, dimensionID, domainCode, domainID);
            }
        }

        /// <summary>
        /// Issues one child-node repository query per node, so the number of calls grows with the
        /// size of the tree; level rises by one at each depth.
        /// </summary>
        private IEnumerable<MemberElement> MapNodeTree(IEnumerable<IHierarchyNode> parentNodes, DomCode hierarchyCode, Code dimensionCode, int? dimensionID,Code domainCode, int? domainID, int level=0)
        {
            List<MemberElement> childElements = new List<MemberElement>();
            
            foreach (var parentNode in parentNodes)
            {
                var children = GetChildNodes(hierarchyCode, (parentNode).MemberCode);

                IEnumerable<MemberElement> mappedChildren = new List<MemberElement>();

                if (children.Any())
                {
                     mappedChildren= this.MapNodeTree(children, hierarchyCode, dimensionCode, dimensionID, domainCode, domainID, level+ 1);
                }

                // A null dimension or domain ID is passed on as -1.
                var dimensionIDValue = dimensionID.HasValue ? dimensionID.Value : -1;
                var domainIDValue = domainID.HasValue ? domainID.Value : -1;
                var mappedElement = memberMapper.Map(parentNode,dimensionCode.ConceptOwner,dimensionCode.ConceptCode,dimensionIDValue,domainCode.ConceptOwner,domainCode.ConceptCode,domainIDValue,mappedChildren,level, parentNode.MemberCode.Release);
                childElements.Add(mappedElement);
            }

            return childElements;

        }

        private IHierarchyNode GetHierarchyNode(DomCode hierarchyCode, DomCode memberCode)
        {
            // As in GetChildNodes, the last release argument here comes from the member code
            // and not from the hierarchy code.
            return nodeRepository.GetByCode(new DomHierCode(hierarchyCode.DomainOwner, hierarchyCode.DomainCode, hierarchyCode.DomainRelease, hierarchyCode.ConceptOwner, hierarchyCode.ConceptCode, hierarchyCode.Release, memberCode.ConceptOwner, memberCode.ConceptCode, memberCode.Release));
        }

        private IEnumerable<IHierarchyNode> GetChildNodes(DomCode hierarchyCode, DomCode memberCode)
        {
            return nodeRepository.GetChildHierarchyNodes(new DomHierCode(hierarchyCode.DomainOwner, hierarchyCode.DomainCode, hierarchyCode.DomainRelease, hierarchyCode.ConceptOwner, hierarchyCode.ConceptCode, hierarchyCode.Release, memberCode.ConceptOwner, memberCode.ConceptCode, memberCode.Release));
        }

        /// <summary>
        /// Each ordinate becomes one element whose children are built from the ordinate's child
        /// ordinates, fetched by its code and row/column code, one level deeper.
        /// </summary>
        internal IEnumerable<MemberElement> MapFromClosedSheetAxisOrdinates(IEnumerable<IOrdinate> rootOrdinates, IOrdinateRepository ordinateRepo, int level=0)
        {
            List<MemberElement> result= new List<MemberElement>();

            foreach (var ordinate in rootOrdinates)
            {
                // Only the first categorisation that is an IDimensionMember is used; any others
                // are ignored.
                var value = ordinate.DimensionalCategorisations.Where(c => c is IDimensionMember).Select(c=> c as IDimensionMember).FirstOrDefault();
                var isDummy = false;
                // An ordinate without a member is a dummy: its code is "dummy" and its member and
                // domain IDs are -1. Its dimension, domain code, owners and release come from the
                // first child ordinate's member, so such an ordinate needs at least one child or
                // First() throws.
                if (value == null)
                {
                    isDummy = true;
                    value = ordinateRepo.GetChildOrdinates(ordinate.Code, ordinate.RowColumnCode).First().DimensionalCategorisations.Where(c => c is IDimensionMember).Select(c=>c as IDimensionMember).FirstOrDefault();   
                }
                var code = isDummy ? "dummy": value.MemberCode.ConceptCode;
                var memberID = isDummy ? -1: value.MemberID;
                var domainID = isDummy ? -1 : value.DomainID; 
                
                // memberID is passed in the dbID slot, and value.DimensionID in the dimension-ID
                // slot.
                result.Add(memberMapper.Map(new Dictionary<string, string>(ordinate.Label),new Dictionary<string, string>(ordinate.Description),code,value.MemberCode.ConceptOwner,ordinate.IsAbstract,value.DimensionCode.ConceptOwner,value.DimensionCode.ConceptCode,value.DimensionID,value.MemberCode.DomainOwner,value.MemberCode.DomainCode,domainID, MapFromClosedSheetAxisOrdinates(ordinateRepo.GetChildOrdinates(ordinate.Code, ordinate.RowColumnCode),ordinateRepo,level + 1),level, value.MemberCode.Release,memberID));
            }

            return result;
        }
    }
}
