/*
 * Metric contract adding a nullable period type, a nullable balance type and a Release string to
 * IDomainMember.
 */
using VELMELIN.OLDDPM.Model.Enums;

namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface IMetric : IDomainMember
    {
        PeriodType? PeriodType { get; set; }
        BalanceType? BalanceType { get; set; }
        string Release { get; set; }
    }
}
