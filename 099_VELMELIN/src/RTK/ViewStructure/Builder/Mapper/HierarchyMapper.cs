using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ViewStructure.Model;
using VELMELIN.RTK.ViewStructure.Helpers;
using Code = VELMELIN.RTK.DPM.DTO.Codes.Code;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    /// <summary>
    /// Maps hierarchy nodes and closed sheet axis ordinates into trees of MemberElement, passing
    /// the dimension and domain context down to every member it creates.
    /// </summary>
    class HierarchyMapper
    {
        private IHierarchyNodeRepository nodeRepository;
        private MemberMapper memberMapper;
        internal HierarchyMapper(IHierarchyNodeRepository nodeRepository)
        {
            this.nodeRepository = nodeRepository;
            this.memberMapper = new MemberMapper();
        }

        /// <summary>
        /// Maps a hierarchy from the RTDM data to a hierarchy in the user interface friendly format.
        /// In non-developer mode, we only need to return a single root member element with children as empty
        /// and the user can click on it to request the loading of its children.
        /// </summary>
        /// <param name="hierarchyCode">The hierarchy code. If this is the only filtering property
        /// a complete tree will be returned, starting from the root.</param>
        /// <param name="memberCode">The member code of the member we are looking for.</param>
        /// <param name="dimensionCode">Optional. The dimensions code.</param>
        /// <param name="dimensionID">Optional. The dimensions ID.</param>
        /// <param name="domainCode">Optional. The domain code.</param>
        /// <param name="domainID">Optional. The domain ID.</param>
        /// <returns>A list of <see cref="MemberElement"/>' with empty children.</returns>
        internal IReadOnlyCollection<MemberElement> MapHierarchyMembers(bool isMemberIncluded,
                                                                        DomCode hierarchyCode, 
                                                                        DomCode memberCode, 
                                                                        Code dimensionCode = null, 
                                                                        int? dimensionID = null,
                                                                        Code domainCode = null,
                                                                        int? domainID = null)
        {
            // A missing dimension code becomes a Code with all parts null, so MapNodeTree can read
            // ConceptOwner and ConceptCode without a null check and passes nulls on.
            if (dimensionCode == null)
            {
                dimensionCode = new Code(null, null, null);
            }

            // Without an explicit domain code, the domain is taken from the hierarchy code's
            // domain owner and code. Its Release is the third part here, while
            // SemiOpenHeaderMapper passes DomainRelease.
            if (domainCode == null)
            {
                domainCode = new Code(hierarchyCode.DomainOwner, hierarchyCode.DomainCode, hierarchyCode.Release);
            }

            IReadOnlyCollection<IHierarchyNode> nodes;
            // With no member code the whole tree is mapped, starting from the root nodes of the
            // hierarchy.
            if (memberCode == null)
            {
                nodes = nodeRepository.GetRootHierarchyNodes(hierarchyCode);
                return MapNodeTree(nodes,
                                   hierarchyCode,
                                   dimensionCode,
                                   dimensionID,
                                   domainCode,
                                   domainID);
            }
            else
            {
                // When the member itself is included, the tree starts at that member. Otherwise
                // only its children become top-level elements, at level 0.
                if (isMemberIncluded)
                {
                    //In non-developer mode we need not to go further down in the hierarchy tree and the children of the member will return to an empty list.
                    IHierarchyNode parentNode = GetHierarchyNode(hierarchyCode, memberCode);
                    // MapNodeTree still walks every descendant of this node, so the children are
                    // filled in despite the comment above.
                    return MapNodeTree(new List<IHierarchyNode>() { parentNode },
                                       hierarchyCode,
                                       dimensionCode,
                                       dimensionID,
                                       domainCode,
                                       domainID);
                }
                else
                {
                    IReadOnlyCollection<IHierarchyNode> childrenNodes = GetChildNodes(hierarchyCode, memberCode);
                    return MapNodeTree(childrenNodes,
                                       hierarchyCode,
                                       dimensionCode,
                                       dimensionID,
                                       domainCode,
                                       domainID);
                }

            }
        }

        /// <summary>
        /// Recursively maps a hierarchy node tree to a hierarchy <see cref="MemberElement"/> with children.
        /// </summary>
        /// <param name="parentNodes">A list of parent nodes</param>
        /// <param name="hierarchyCode">The hierarchy code.</param>
        /// <param name="dimensionCode">Optional. The dimensions code.</param>
        /// <param name="dimensionID">Optional. The dimensions ID.</param>
        /// <param name="domainCode">Optional. The domain code.</param>
        /// <param name="domainID">Optional. The domain ID.</param>
        /// <param name="level">Optional. The level to be assigned in the member tree - 0 for root etc..</param>
        /// <returns>A list of MemberElements each with its child elements in its Children property.</returns>
        private IReadOnlyCollection<MemberElement> MapNodeTree(IReadOnlyCollection<IHierarchyNode> parentNodes, 
                                                               DomCode hierarchyCode, 
                                                               Code dimensionCode, 
                                                               int? dimensionID, 
                                                               Code domainCode, 
                                                               int? domainID, 
                                                               int level = 0)
        {
            // Each node's subtree is mapped first, depth-first, so the finished children can be
            // handed to the immutable MemberElement.
            List<MemberElement> children = new List<MemberElement>();
            foreach (IHierarchyNode parentNode in parentNodes)
            {
                IReadOnlyCollection<IHierarchyNode> childrenNodes = GetChildNodes(hierarchyCode,
                                                                                  parentNode.MemberCode);
                IReadOnlyCollection<MemberElement> grandChildren = new List<MemberElement>();
                // Leaves get an empty list rather than null, so consumers can always call Any() on
                // Children.
                if (childrenNodes.Any())
                {
                    grandChildren = MapNodeTree(childrenNodes,
                                                hierarchyCode,
                                                dimensionCode,
                                                dimensionID,
                                                domainCode,
                                                domainID,
                                                level + 1);
                }
                // A missing dimension or domain ID is sent on as -1, because MemberMapper takes
                // plain ints.
                int dimensionIDValue = dimensionID != null ? dimensionID.Value : -1;
                int domainIDValue = domainID != null ? domainID.Value : -1;
                MemberElement myMember = memberMapper.Map(parentNode,
                                                          dimensionCode.ConceptOwner,
                                                          dimensionCode.ConceptCode,
                                                          dimensionIDValue,
                                                          domainCode.ConceptOwner,
                                                          domainCode.ConceptCode,
                                                          domainIDValue,
                                                          grandChildren,
                                                          level);
                children.Add(myMember);
            }
            return children;
        }

        /// <summary>
        /// Gets a HierarchyNode from the ddm repository.
        /// </summary>
        /// <param name="hierarchyCode">The hierarchy code.</param>
        /// <param name="memberCode">The member code.</param>
        /// <returns>The requested IHierarchyNode if there is one.</returns>
        private IHierarchyNode GetHierarchyNode(DomCode hierarchyCode, DomCode memberCode)
        {
            // The lookup key is the nine-part code built from the hierarchy's six parts (domain
            // owner, code and release, then concept owner, code and release) plus the member's
            // owner, code and release.
            return nodeRepository.GetByCode(new DomHierCode(hierarchyCode.DomainOwner,
                                                            hierarchyCode.DomainCode,
                                                            hierarchyCode.DomainRelease,
                                                            hierarchyCode.ConceptOwner,
                                                            hierarchyCode.ConceptCode,
                                                            hierarchyCode.Release,
                                                            memberCode.ConceptOwner, 
                                                            memberCode.ConceptCode, 
                                                            memberCode.Release));
        }

        /// <summary>
        /// Gets child nodes from ddm repository.
        /// </summary>
        /// <param name="hierarchyCode">The hierarchy code.</param>
        /// <param name="memberCode">The parent's member code.</param>
        /// <returns>A list of child nodes of the provided parent.</returns>
        private IReadOnlyCollection<IHierarchyNode> GetChildNodes(DomCode hierarchyCode, DomCode memberCode)
        {
           return nodeRepository.GetChildHierarchyNodes(new DomHierCode(hierarchyCode.DomainOwner,
                                                                        hierarchyCode.DomainCode,
                                                                        hierarchyCode.DomainRelease,
                                                                        hierarchyCode.ConceptOwner,
                                                                        hierarchyCode.ConceptCode,
                                                                        hierarchyCode.Release,
                                                                        memberCode.ConceptOwner, 
                                                                        memberCode.ConceptCode, 
                                                                        memberCode.Release));
        }


        /// <summary>
        /// Builds a member tree from closed sheet axis ordinates. Each ordinate becomes one member
        /// at the given level, and its child ordinates are mapped recursively at level + 1.
        /// </summary>
        internal IReadOnlyCollection<MemberElement> MapFromClosedSheetAxisOrdinates(IReadOnlyCollection<IOrdinate> rootOrdinates, IOrdinateRepository ordinateRepo, int level = 0)
        {
            List<MemberElement> myChildren = new List<MemberElement>();
            foreach (IOrdinate rootOrdinate in rootOrdinates)
            {
                // The first dimension-member categorisation of the ordinate supplies the member,
                // dimension and domain codes.
                IDimensionMember myMember = rootOrdinate.DimensionalCategorisations.Where(c => c is IDimensionMember).Select(c => c as IDimensionMember).FirstOrDefault();
                bool isDummy = false;
                // An ordinate without its own member borrows the member of its first child
                // ordinate. First() throws if it has no children, and if that child also has no
                // member, myMember stays null and the reads below throw.
                if (myMember == null)
                {
                    isDummy = true;
                    myMember = ordinateRepo.GetChildOrdinates(rootOrdinate.Code, rootOrdinate.RowColumnCode).First().DimensionalCategorisations.Where(c => c is IDimensionMember).Select(c => c as IDimensionMember).FirstOrDefault();
                }
                // A borrowed member is marked with the code "dummy", and its memberID and domainID
                // are set to -1. Owner, dimension and domain codes still come from the child's
                // member.
                var memberCode = isDummy ? "dummy" : myMember.MemberCode.ConceptCode;
                // memberID ends up in the element's last argument, dbID.
                var memberID = isDummy ? -1 : myMember.MemberID;
                var domainID = isDummy ? -1 : myMember.DomainID;
                var memberOwner = myMember.MemberCode.ConceptOwner;
                var dimensionOwner = myMember.DimensionCode.ConceptOwner;
                var dimensionCode = myMember.DimensionCode.ConceptCode;
                var dimensionID = myMember.DimensionID;
                string domainOwner = myMember.MemberCode.DomainOwner;
                string domainCode = myMember.MemberCode.DomainCode;
                bool isAbstract = rootOrdinate.IsAbstract;
                var children = this.MapFromClosedSheetAxisOrdinates(ordinateRepo.GetChildOrdinates(rootOrdinate.Code, rootOrdinate.RowColumnCode), ordinateRepo, level+1);
                // Label and description dictionaries are copied, so changes to the element do not
                // reach the ordinate.
                myChildren.Add(memberMapper.Map(new Dictionary<string, string>(rootOrdinate.Label), new Dictionary<string, string>(rootOrdinate.Description), memberCode, memberOwner, isAbstract, dimensionOwner, dimensionCode, dimensionID, domainOwner, domainCode, domainID, children, level, memberID));

            }

            return myChildren;
        }
    }
}
