/*
 * True-typed concepts: an abstract TrueConcept base over Concept and an empty TrueDomain tagged
 * ITypedDomain. TrueMetric implements IMetric through plain auto-properties, and its period and
 * balance types are nullable.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    // True type
    [Serializable]
    public abstract class TrueConcept : Concept
    { }



    [Serializable]
    public class TrueDomain : TrueConcept, ITypedDomain
    { }



    [Serializable]
    public class TrueMetric : TrueConcept, IMetric
    {
        #region Properties
        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
