/*
 * Turns a DPM ordinate into a view-model closed header element. Map reads the ordinate's
 * dimensional categorisations once. A metric categorisation is resolved through the metric
 * repository to set the metric and the data type. Each dimension member becomes a dimension-member
 * pair. The ordinate's "DB" external code becomes the element's database ID, which GreyoutMapper
 * later compares as text. Enumeration metrics produce the enumeration subtype, whose allowed
 * members come from the hierarchy mapper.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    class ClosedHeaderMapper : Mapper<ViewStructure.Model.ClosedHeaderElement, DPM.DTO.Model.IOrdinate>
    {
        /// <summary>
        /// Gives the full metric definition for a metric categorisation's member code.
        /// </summary>
        IMetricRepository metricRepository;
        /// <summary>
        /// Built in the constructor from the node repository and used only to list the members of
        /// enumeration metrics.
        /// </summary>
        HierarchyMapper hierarchyMapper;

        public ClosedHeaderMapper(IMetricRepository metricRepository, IHierarchyNodeRepository nodeRepository)
        {
            this.metricRepository = metricRepository;
            hierarchyMapper = new HierarchyMapper(nodeRepository);
        }

        internal ViewStructure.Model.ClosedHeaderElement Map(IOrdinate ordinate, List<ViewStructure.Model.HeaderElement> children, string axisCode, IDictionary<string, string> axisLabels, HeaderOrientation orientation, bool includeInAddress, bool isAbstract)
        {
            var commonValues = MapCommon(ordinate);
            // Uses the row/column code when it is present, otherwise the ordinate's concept code,
            // so an ordinate with RowColumnCode "" and concept code "X" gets "X".
            var axisCodeName = String.IsNullOrEmpty(ordinate.RowColumnCode) ? ordinate.Code.ConceptCode : ordinate.RowColumnCode;

            var dimensionMemberPairs = new List<ViewStructure.Model.DimensionMemberPair>();
            ViewStructure.Model.MetricCategorisation metric = null;
            DataType? dataType = null;
            IReadOnlyCollection<ViewStructure.Model.MemberElement> enumerationMembers = null;

            // Each metric categorisation overwrites metric, dataType and enumerationMembers, so if
            // there are several, the last one wins. Categorisations of neither kind are ignored.
            foreach (var dimensionalCategorisation in ordinate.DimensionalCategorisations)
            {
                if (dimensionalCategorisation is DPM.DTO.Model.IMetricCategorisation)
                {
                    DPM.DTO.Model.IMetric newMetric = metricRepository.GetByCode(new Code(dimensionalCategorisation.MemberCode.ConceptOwner, dimensionalCategorisation.MemberCode.ConceptCode, dimensionalCategorisation.MemberCode.Release));
                    metric = new ViewStructure.Model.MetricCategorisation()
                    {
                        MemberOwner = newMetric.Code.ConceptOwner,
                        MemberCode = newMetric.Code.ConceptCode,
                        MemberID = dimensionalCategorisation.MemberID
                    };
                    // The DTO data type is mapped to the local DataType enum by name, so
                    // Enum.Parse throws if the names differ.
                    dataType = (DataType)Enum.Parse(typeof(DataType), newMetric.DataType.ToString());

                    if (dataType == DataType.ENUMERATION)
                    {
                        // Only enumeration metrics get a member list; for all other data types it
                        // stays null.
                        enumerationMembers = hierarchyMapper.MapHierarchyMembers(newMetric.IsMemberIncluded, newMetric.HierarchyCode, newMetric.MemberCode);
                    }
                }
                else if (dimensionalCategorisation is DPM.DTO.Model.IDimensionMember)
                {
                    var member = (dimensionalCategorisation as DPM.DTO.Model.IDimensionMember);
                    var pair = new ViewStructure.Model.DimensionMemberPair
                    {
                        DimensionOwner = member.DimensionCode.ConceptOwner,
                        DimensionCode = member.DimensionCode.ConceptCode,
                        DimensionID = member.DimensionID,
                        DomainOwner = member.MemberCode.DomainOwner,
                        DomainCode = member.MemberCode.DomainCode,
                        DomainID = member.DomainID,
                        MemberOwner = member.MemberCode.ConceptOwner,
                        MemberCode = member.MemberCode.ConceptCode,
                        MemberID = member.MemberID
                    };
                    dimensionMemberPairs.Add(pair);
                }
            }

            // Must convert to an integer. GreyoutMapper matches shaded-cell positions by comparing
            // this ID's ToString() with the same "DB" code.
            var databaseID = Convert.ToInt32(ordinate.ExternalCodes["DB"]);

            // dataType stays null when the ordinate has no metric categorisation, so such
            // ordinates get the plain element.
            if (dataType.HasValue && dataType.Value == DataType.ENUMERATION)
            {
                return new ViewStructure.Model.EnumerationClosedHeaderElement(commonValues.Item1, commonValues.Item2, axisCodeName, includeInAddress, dataType, new ViewStructure.Model.Address(children), orientation, isAbstract, dimensionMemberPairs, metric, axisLabels, axisCode, enumerationMembers, databaseID);
            }

            return new ViewStructure.Model.ClosedHeaderElement(commonValues.Item1, commonValues.Item2, axisCodeName, includeInAddress, dataType, new ViewStructure.Model.Address(children), orientation, isAbstract, dimensionMemberPairs, metric, axisLabels, axisCode, databaseID);
        }
    }
}
