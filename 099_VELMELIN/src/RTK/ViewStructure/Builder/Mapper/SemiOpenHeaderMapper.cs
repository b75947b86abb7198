/*
 * Creates SemiOpenHeaderElement headers whose member lists come from a HierarchyMapper, which this
 * mapper creates over the node repository it is given. Map handles a semi-open axis and takes the
 * hierarchy and the starting member from the axis's dimensional categorisation.
 * MapFromSheetClosedAxis turns a closed axis into a sheet header by walking its ordinates instead
 * of a hierarchy. Both wrap the given header children in an Address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure.Model;
using Code = VELMELIN.RTK.DPM.DTO.Codes.Code;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    class SemiOpenHeaderMapper: Mapper<SemiOpenHeaderElement, ISemiOpenAxis>
    {
        private HierarchyMapper hierarchyMapper;

        public SemiOpenHeaderMapper(IHierarchyNodeRepository nodeRepository)
        {
            this.hierarchyMapper = new HierarchyMapper(nodeRepository);
        }

        internal SemiOpenHeaderElement Map(ISemiOpenAxis axis, IReadOnlyCollection<HeaderElement> children, HeaderOrientation orientation)
        {
            Tuple<Dictionary<string, string>, Dictionary<string, string>> commonProps = this.MapCommon(axis);
            DomCode hierCode = axis.DimensionalCategorisation.HierarchyCode;
            DomCode memberCode = axis.DimensionalCategorisation.HierarchyNodeMemberCode;
            Code dimensionCode = axis.DimensionalCategorisation.DimensionCode;
            var dimensionID = axis.DimensionalCategorisation.DimensionID;
            // The domain code uses the hierarchy code's DomainRelease and is always supplied, so
            // MapHierarchyMembers never uses its own fallback, which takes the hierarchy code's
            // Release.
            var domainCode = new Code(axis.DimensionalCategorisation.HierarchyCode.DomainOwner,
                                      axis.DimensionalCategorisation.HierarchyCode.DomainCode,
                                      axis.DimensionalCategorisation.HierarchyCode.DomainRelease);
            var domainID = axis.DimensionalCategorisation.DomainID;
            // With no member code, the whole hierarchy is mapped from its root nodes. Otherwise
            // IsMemberIncluded decides whether the member itself is the single root or its
            // children become the roots. MapNodeTree then maps every node's subtree recursively
            // and asks the repository for children once per node.
            var nodes = this.hierarchyMapper.MapHierarchyMembers(
                                                            axis.IsMemberIncluded,
                                                            hierCode,
                                                            memberCode,
                                                            dimensionCode,
                                                            dimensionID,
                                                            domainCode,
                                                            domainID);
            var code = axis.Code.ConceptCode;
            var dbID = Convert.ToInt32(axis.ExternalCodes["DB"]);
            return new SemiOpenHeaderElement(commonProps.Item1,
                                             commonProps.Item2,
                                             code, 
                                             true,
                                             default(DataType?), 
                                             new Address(children), 
                                             orientation, 
                                             nodes,
                                             dbID);
        }

        internal SemiOpenHeaderElement MapFromSheetClosedAxis(IClosedAxis axis, IReadOnlyCollection<HeaderElement> children, IAxisRepository axisRepo, IOrdinateRepository ordinateRepo)
        {
            // Ordinates that carry no dimension member are mapped with code "dummy" and -1 IDs,
            // and they borrow their dimension and owner values from their first child ordinate.
            var nodes = this.hierarchyMapper.MapFromClosedSheetAxisOrdinates(ordinateRepo.GetRootClosedAxisOrdinates(axis.Code), ordinateRepo);
            // First throws if the axis has no root ordinates. The first member's dimension ID goes
            // in the final constructor argument, the position that Map fills with the axis's DB
            // code.
            var dimID = nodes.First().DimensionID;
            return new SemiOpenHeaderElement(new Dictionary<string, string>(axis.Label), 
                                             new Dictionary<string, string>(axis.Description),
                                             axis.Code.ConceptCode, 
                                             true, 
                                             default(DataType?),
                                             new Address(children),
                                             HeaderOrientation.SHEETS,
                                             nodes,
                                             dimID);

        }
    }
}
