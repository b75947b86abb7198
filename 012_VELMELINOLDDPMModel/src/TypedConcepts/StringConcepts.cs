/*
 * String concepts: an abstract StringConcept base over Concept, an empty StringDomain marked
 * ITypedDomain, and StringMetric, whose IMetric usability, period type and balance type are plain
 * auto-properties that allow null types.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    // String type
    [Serializable]
    public abstract class StringConcept : Concept
    { }


    [Serializable]
    public class StringDomain : StringConcept, ITypedDomain
    { }


    [Serializable]
    public class StringMetric : StringConcept, IMetric
    {
        #region Properties
        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
