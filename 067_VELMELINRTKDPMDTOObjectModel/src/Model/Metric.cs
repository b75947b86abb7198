/*
 * Metric concept keyed by a Code, with a required data type, nullable balance and period types, a
 * hierarchy code, a member code and a flag that records whether that member is included.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class Metric : Concept<Code>, IMetric {
        public BalanceType? BalanceType { get; internal set; }
        public DataType DataType { get; internal set; }
        public PeriodType? PeriodType { get; internal set; }
        public DomCode HierarchyCode { get; internal set; }
        public DomCode MemberCode { get; internal set; }
        public bool IsMemberIncluded { get; internal set; }
    }
}
