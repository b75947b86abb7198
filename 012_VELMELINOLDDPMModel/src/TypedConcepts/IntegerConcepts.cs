/*
 * Integer concepts: an abstract IntegerConcept over Concept, an empty IntegerDomain marked as
 * ITypedDomain, and an IntegerMetric implementing IMetric. The metric's usability, period type and
 * balance type are plain auto-properties, and either type may be null.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    // Integer type
    [Serializable]
    public abstract class IntegerConcept : Concept
    { }


    [Serializable]
    public class IntegerDomain : IntegerConcept, ITypedDomain
    { }


    [Serializable]
    public class IntegerMetric : IntegerConcept, IMetric
    {
        #region Properties
        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
