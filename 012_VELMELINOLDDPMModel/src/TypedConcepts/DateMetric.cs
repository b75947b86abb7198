using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    /// <summary>
    /// Class that implements a typed metric for concepts of Type DateTime as a concrete specialization of DateConcept class and implements the IMetric interface.
    /// </summary>
    [System.Serializable]
    public class DateMetric : DateConcept, IMetric
    {
        /// <summary>
        /// Property that contains a boolean indicating whether the concept type DateMetric can be used to report data
        /// </summary>
        public bool isUsable { get; set; }
        /// <summary>
        /// Property that contains a reference to the PeriodType Enum: duration or instant.
        /// </summary>
        public PeriodType? PeriodType { get; set; }
        /// <summary>
        /// Property that contains a reference to the BalanceType Enum: credit (for liabilities) or debit for (assets).
        /// </summary>
        public BalanceType? BalanceType { get; set; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public DateMetric() { }
    }
}
