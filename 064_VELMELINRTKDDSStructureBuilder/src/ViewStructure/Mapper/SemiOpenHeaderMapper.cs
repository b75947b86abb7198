/*
 * Maps a semi-open axis and its already-mapped child headers to a SemOpenHeaderElement. Labels and
 * descriptions come from MapCommon. The member list comes from a HierarchyMapper built over the
 * node repository. That mapper is fed the axis's hierarchy code, hierarchy node member code,
 * dimension and domain details, and its IsMemberIncluded flag.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{
    internal class SemiOpenHeaderMapper : Mapper<SemOpenHeaderElement, ISemiOpenAxis>
    {
        /// <summary>
        /// Created once per mapper and reused for every Map call.
        /// </summary>
        private HierarchyMapper hierarchyMapper;

        public SemiOpenHeaderMapper(IHierarchyNodeRepository nodeRepository)
        {
            hierarchyMapper = new HierarchyMapper(nodeRepository);
        }

        internal SemOpenHeaderElement Map(ISemiOpenAxis axis, IEnumerable<HeaderElement> children, HeaderOrientation orientation)
        {
            var commonLabels = MapCommon(axis);
            Dictionary<string, string> labels = commonLabels.Item1;
            Dictionary<string, string> descriptions = commonLabels.Item2;

            var hierarchyCode = axis.DimensionalCategorisation.HierarchyCode;
            var hierNodeMemberCode = axis.DimensionalCategorisation.HierarchyNodeMemberCode;
            var dimensionCode = axis.DimensionalCategorisation.DimensionCode;
            var dimensionId = axis.DimensionalCategorisation.DimensionID;
            // The domain code pairs the hierarchy's domain owner and code with the hierarchy's
            // release.
            var domainCode = new Code(
                axis.DimensionalCategorisation.HierarchyCode.DomainOwner,
                axis.DimensionalCategorisation.HierarchyCode.DomainCode,
                axis.DimensionalCategorisation.HierarchyCode.Release);
            var domainId = axis.DimensionalCategorisation.DomainID;

            // This mapper fetches no dimension or domain record itself; every value passed comes
            // straight from the axis categorisation.
            var members = hierarchyMapper.MapHierarchyMembers(
                axis.IsMemberIncluded,
                hierarchyCode,
                hierNodeMemberCode,
                dimensionCode,
                dimensionId,
                domainCode,
                domainId);

            string code = axis.Code.ConceptCode;

            // As in the open mapper, the axis must carry a DB external code that holds an integer,
            // which is read as the element's dbID.
            var dbID = Convert.ToInt32(axis.ExternalCodes["DB"]);

            return new SemOpenHeaderElement(
                labels,
                descriptions,
                code: code,
                includeInAddress: true,
                factDataType: null,
                children: new Address(children),
                orientation: orientation,
                members: members,
                release: axis.Code.Release,
                dbID: dbID);
        }
    }
}
