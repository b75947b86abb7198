/*
 * Member DTO for a metric that adds optional period and balance types and a required data type,
 * all copied from a model metric; EnumerationMetric builds on it.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members
{
    public class Metric : Member, IMetric
    {
        /// <summary>
        /// The source metric also serves as the member, so Member takes its name, code and concept
        /// from it.
        /// </summary>
        public Metric(VELMELIN.DPM.Model.Dictionary.Domains.Members.IMetric metric) : this(
            metric.PeriodType,
            metric.BalanceType,
            metric.DataType,
            metric
            )
        { }

        public Metric(PeriodType? periodType, BalanceType? balanceType, DataType dataType, VELMELIN.DPM.Model.Dictionary.Domains.Members.IMember member) : base(member)
        {
            PeriodType = periodType;
            BalanceType = balanceType;
            DataType = dataType;
        }

        /// <summary>
        /// Copied as is, so null stays null rather than becoming a default enum value.
        /// </summary>
        public PeriodType? PeriodType { get; }

        public BalanceType? BalanceType { get; }

        public DataType DataType { get; }
    }
}
