/*
 * Lei metric implementing IMetric; adds a usable flag and nullable period and balance types, null
 * until set.
 */
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    [System.Serializable]
    public class LeiMetric : LeiConcept, IMetric
    {
        public bool isUsable { get; set; }
        public PeriodType? PeriodType { get; set; }
        public BalanceType? BalanceType { get; set; }

        public LeiMetric() { }
    }
}
