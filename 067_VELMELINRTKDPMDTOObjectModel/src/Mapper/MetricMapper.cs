/*
 * Converts an old-model metric into a DTO metric. ConceptMapper copies the concept fields, balance
 * and period types are translated between the two enum types by member name, and the code and
 * external codes are copied. The data type is chosen from the metric's concrete class. Enumeration
 * metrics also get a hierarchy code, an optional starting member code and the inclusion flag.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using System;
    using System.Collections.Generic;
    using Codes = Codes;
    using Enums = Enums;
    using Model = Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class MetricMapper
    {
        private ConceptMapper mapper = new ConceptMapper();
        /// <summary>
        /// Maps each concrete old-model metric class to its DTO data type. The keys are exact
        /// runtime types, so a subclass of a listed class is not found.
        /// </summary>
        private Dictionary<Type, DTO.Enums.DataType> dataTypeDict = new Dictionary<Type, DTO.Enums.DataType>
        {
            { typeof(OldModel.TypedConcepts.MonetaryMetric), Enums.DataType.MONETARY },
            { typeof(OldModel.TypedConcepts.BooleanMetric), Enums.DataType.BOOLEAN },
            { typeof(OldModel.TypedConcepts.DateMetric), Enums.DataType.DATE },
            { typeof(OldModel.TypedConcepts.DecimalMetric), Enums.DataType.DECIMAL },
            { typeof(OldModel.TypedConcepts.IntegerMetric), Enums.DataType.INTEGER },
            { typeof(OldModel.TypedConcepts.PercentageMetric), Enums.DataType.PERCENTAGE },
            { typeof(OldModel.TypedConcepts.StringMetric), Enums.DataType.STRING },
            { typeof(OldModel.TypedConcepts.TrueMetric), Enums.DataType.TRUE },
            { typeof(OldModel.TypedConcepts.URIMetric), Enums.DataType.URI },
            { typeof(OldModel.TypedConcepts.EnumerationMetric), Enums.DataType.ENUMERATION }
        };

        public Model.Metric Map(OldModel.Interfaces.IMetric srcMetric)
        {
            var destMetric = new Model.Metric();

            mapper.Map(srcMetric as OldModel.Concept, destMetric);

            if (!srcMetric.BalanceType.HasValue)
                destMetric.BalanceType = null;
            else
            {
                // The old value is turned into its member name and parsed case-insensitively into
                // the DTO enum, so the two enums must share member names. A name missing from the
                // DTO enum makes Enum.Parse throw ArgumentException.
                var balanceStringValue = Enum.GetName(typeof(OldModel.Enums.BalanceType), srcMetric.BalanceType);
                destMetric.BalanceType = (Enums.BalanceType?)Enum.Parse(typeof(Enums.BalanceType), balanceStringValue, true);
            }

            destMetric.Code = new Codes.Code((srcMetric as OldModel.Concept).Owner.Code, (srcMetric as OldModel.Concept).Code, (srcMetric as OldModel.Concept).Release);

            destMetric.ExternalCodes = (srcMetric as OldModel.Concept).ExternalCodes;

            // This is the same name-based translation as the balance type; ToString on a nullable
            // that has a value yields the member name.
            if (!srcMetric.PeriodType.HasValue)
                destMetric.PeriodType = null;
            else
                destMetric.PeriodType = (Enums.PeriodType?)Enum.Parse(typeof(Enums.PeriodType), srcMetric.PeriodType.ToString(), true);

            var type = srcMetric.GetType();
            // A metric class that is not in dataTypeDict makes the indexer throw
            // KeyNotFoundException.
            destMetric.DataType = dataTypeDict[type];
            if (destMetric.DataType == Enums.DataType.ENUMERATION)
            {
                var enumerationMetric = srcMetric as OldModel.TypedConcepts.EnumerationMetric;
                var hierarchy = enumerationMetric.Hierarchy;

                // The hierarchy code is prefixed with its domain, which may be an explicit domain
                // or a metric domain. For any other kind of domain, HierarchyCode and MemberCode
                // are left unset.
                if (enumerationMetric.Hierarchy.Domain is OldModel.ExplicitDomain explicitDomain)
                {
                    destMetric.HierarchyCode = new Codes.DomCode(explicitDomain.Owner.Code, explicitDomain.Code, explicitDomain.Release, hierarchy.Owner.Code, hierarchy.Code, hierarchy.Release);

                    // MemberCode is set only when a starting node exists and its member is an
                    // explicit member. It uses that member's own domain, not the hierarchy's.
                    if (enumerationMetric.hierarchyStartingNode?.Member is OldModel.ExplicitMember member)
                        destMetric.MemberCode = new Codes.DomCode(member.Domain.Owner.Code, member.Domain.Code, member.Domain.Release, member.Owner.Code, member.Code, member.Release);
                }
                else if (enumerationMetric.Hierarchy.Domain is OldModel.MetricDomain metricDomain)
                {
                    destMetric.HierarchyCode = new Codes.DomCode(metricDomain.Owner.Code, metricDomain.Code, metricDomain.Release, hierarchy.Owner.Code, hierarchy.Code, hierarchy.Release);

                    if (enumerationMetric.hierarchyStartingNode?.Member is OldModel.ExplicitMember member)
                        destMetric.MemberCode = new Codes.DomCode(member.Domain.Owner.Code, member.Domain.Code, member.Domain.Release, member.Owner.Code, member.Code, member.Release);
                }

                // Copied in every enumeration case, even when no starting member was found.
                destMetric.IsMemberIncluded = enumerationMetric.startingIncluded;
            }

            return destMetric;
        }
    }
}
