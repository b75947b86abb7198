/*
 * Turns one ordinate into a header element for the view structure. Map sorts the ordinate's
 * dimensional categorisations into a single metric categorisation and a list of dimension–member
 * pairs. The metric is looked up through the metric repository, and when there are several metrics
 * the last one seen wins. A metric whose data type is ENUMERATION also has its allowed members
 * expanded through the HierarchyMapper built in the constructor. The result is an
 * EnumerationClosedHeaderElement for enumeration metrics and a plain ClosedHeaderElement
 * otherwise, and both carry the ordinate's labels, code, release and database ID.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{
    class ClosedHeaderMapper : Mapper<ClosedHeaderElement, IOrdinate>
    {
        private IMetricRepository metricRepository;
        private HierarchyMapper hierarchyMapper;

        /// <summary>
        /// The hierarchy mapper is created here from the node repository and reused by every later
        /// Map call.
        /// </summary>
        public ClosedHeaderMapper(IMetricRepository metricRepository, IHierarchyNodeRepository nodeRepository)
        {
            this.metricRepository = metricRepository;
            hierarchyMapper = new HierarchyMapper(nodeRepository);
        }

        internal ClosedHeaderElement Map(IOrdinate ordinate, List<HeaderElement> children, string axisCode, IDictionary<string, string> axisLabels,
            HeaderOrientation orientation, bool includeInAddress, bool isAbstract)
        {
            // MapCommon supplies the two dictionaries that are passed to the element as its first
            // two constructor arguments.
            Tuple<Dictionary<string, string>, Dictionary<string, string>> labelDescriptionPair = MapCommon(ordinate);
            // A row or column code wins when present. For example, RowColumnCode "0010" gives
            // "0010", while an empty or null one falls back to ordinate.Code.ConceptCode.
            string code = String.IsNullOrEmpty(ordinate.RowColumnCode) ? ordinate.Code.ConceptCode : ordinate.RowColumnCode;

            List<DimensionMemberPair> dimensionMemberCollection = new List<DimensionMemberPair>();
            MetricCategorisation metricCategorisation = null;
            DataType? headerDataType = null;
            IEnumerable<MemberElement> metricHierarchyMembers = null;
            // Categorisations that are neither metrics nor dimension members are skipped. Each
            // metric overwrites the previous metric categorisation and data type, so the last
            // metric decides.
            foreach (var dimensionalCategorisation in ordinate.DimensionalCategorisations)
            {
                if (dimensionalCategorisation is IMetricCategorisation)
                {
                    // The metric is fetched with the owner, code and release of the
                    // categorisation's member code. Owner and code are then taken from the fetched
                    // metric, while MemberID comes from the categorisation.
                    var metric = metricRepository.GetByCode(new Code(dimensionalCategorisation.MemberCode.ConceptOwner, dimensionalCategorisation.MemberCode.ConceptCode, dimensionalCategorisation.MemberCode.Release));
                    metricCategorisation = new MetricCategorisation();
                    metricCategorisation.MemberOwner = metric.Code.ConceptOwner;
                    metricCategorisation.MemberCode = metric.Code.ConceptCode;
                    metricCategorisation.MemberID = dimensionalCategorisation.MemberID;

                    // The data type is converted by name, so Enum.Parse throws ArgumentException
                    // when that name is not a DataType member.
                    headerDataType = (DataType)Enum.Parse(typeof(DataType), metric.DataType.ToString());
                    // Only enumeration metrics need a member list, built from the metric's
                    // hierarchy code, its member code and its include-member flag.
                    if (headerDataType == DataType.ENUMERATION)
                        metricHierarchyMembers = hierarchyMapper.MapHierarchyMembers(metric.IsMemberIncluded, metric.HierarchyCode, metric.MemberCode);
                }
                else if (dimensionalCategorisation is IDimensionMember)
                {
                    IDimensionMember dimensionMember = dimensionalCategorisation as IDimensionMember;
                    DimensionMemberPair dimMemberPair = new DimensionMemberPair();

                    // Each pair copies owner, code and ID for the dimension, its domain and its
                    // member. The domain owner and code are read from the member code.
                    dimMemberPair.DimensionOwner = dimensionMember.DimensionCode.ConceptOwner;
                    dimMemberPair.DimensionCode = dimensionMember.DimensionCode.ConceptCode;
                    dimMemberPair.DimensionID = dimensionMember.DimensionID;

                    dimMemberPair.DomainOwner = dimensionMember.MemberCode.DomainOwner;
                    dimMemberPair.DomainCode = dimensionMember.MemberCode.DomainCode;
                    dimMemberPair.DomainID = dimensionMember.DomainID;

                    dimMemberPair.MemberOwner = dimensionMember.MemberCode.ConceptOwner;
                    dimMemberPair.MemberCode = dimensionMember.MemberCode.ConceptCode;
                    dimMemberPair.MemberID = dimensionMember.MemberID;

                    dimensionMemberCollection.Add(dimMemberPair);
                }

            }
            // The ordinate's "DB" external code becomes the element's database ID through
            // Convert.ToInt32.
            int dbIDOfOrdinate = System.Convert.ToInt32(ordinate.ExternalCodes["DB"]);

            // Only the enumeration subtype receives the expanded hierarchy members. In both
            // branches the children are wrapped in a new Address.
            if (headerDataType != null && headerDataType == DataType.ENUMERATION)
                return new EnumerationClosedHeaderElement(labelDescriptionPair.Item1, labelDescriptionPair.Item2, code, includeInAddress, headerDataType, 
                    new Address(children), orientation, isAbstract, dimensionMemberCollection, metricCategorisation, axisLabels, axisCode,
                    metricHierarchyMembers, ordinate.Code.Release, dbIDOfOrdinate);
            else
                return new ClosedHeaderElement(labelDescriptionPair.Item1, labelDescriptionPair.Item2, code, includeInAddress, headerDataType,
                    new Address(children), orientation, isAbstract, dimensionMemberCollection, metricCategorisation, axisLabels, axisCode, ordinate.Code.Release, dbIDOfOrdinate);

        }
    }
}
