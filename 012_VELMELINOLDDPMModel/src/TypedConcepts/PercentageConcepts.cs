/*
 * Percentage concepts: an abstract PercentageConcept derived from Concept, an empty
 * PercentageDomain tagged ITypedDomain, and a PercentageMetric implementing IMetric. The metric
 * holds usability plus nullable period and balance types as simple auto-properties.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    // Percentage type
    [Serializable]
    public abstract class PercentageConcept : Concept
    { }


    [Serializable]
    public class PercentageDomain : PercentageConcept, ITypedDomain
    { }


    [Serializable]
    public class PercentageMetric : PercentageConcept, IMetric
    {
        #region Properties
        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
