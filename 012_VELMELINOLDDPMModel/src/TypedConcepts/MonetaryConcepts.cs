/*
 * Monetary concepts follow the same pattern. An abstract MonetaryConcept sits over Concept, with
 * an empty MonetaryDomain tagged ITypedDomain. MonetaryMetric implements IMetric through unchecked
 * auto-properties, and its nullable period and balance types may stay unset.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    // Monetary type
    [Serializable]
    public abstract class MonetaryConcept : Concept
    { }


    [Serializable]
    public class MonetaryDomain : MonetaryConcept, ITypedDomain
    { }


    [Serializable]
    public class MonetaryMetric : MonetaryConcept, IMetric
    {
        #region Properties
        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
