/*
 * URI concepts: an abstract URIConcept derived from Concept and an empty URIDomain marked
 * ITypedDomain. URIMetric implements IMetric with auto-properties for usability and for nullable
 * period and balance types.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    // URI type
    [Serializable]
    public abstract class URIConcept : Concept
    { }


    [Serializable]
    public class URIDomain : URIConcept, ITypedDomain
    { }


    [Serializable]
    public class URIMetric : URIConcept, IMetric
    {
        #region Properties
        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
