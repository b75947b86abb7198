using System;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;

namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Metric details.
    /// </summary>
    public interface IMetric : IConcept<Code>
    {
        /// <summary>
        /// The metric's period type. Nullable as it does not apply to all metrics.
        /// </summary>
        PeriodType? PeriodType { get; }

        /// <summary>
        /// The metric's balance type. Nullable as it does not apply to all metrics.
        /// </summary>
        BalanceType? BalanceType { get; }

        /// <summary>
        /// The metric's type of data (e.g. decimal, integer, monetary, percentage, enumeration, etc)
        /// </summary>
        DataType DataType { get; }

        /// <summary>
        /// The metric's (optional) hierarchy's code.
        /// </summary>
        DomCode HierarchyCode { get; }

        /// <summary>
        /// The metric's (optional) member's code (and its value)
        /// </summary>
        DomCode MemberCode { get; }

        /// <summary>
        /// True if the member is included in the metric. False if excluded. Only relevant when a member is specified for the metric.
        /// </summary>
        bool IsMemberIncluded { get; }
    }
}
