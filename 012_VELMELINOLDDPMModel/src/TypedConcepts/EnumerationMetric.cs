/*
 * Serializable metric on top of Concept that implements IMetric. Beside the usability flag and the
 * nullable period and balance settings, it carries a Domain, a Hierarchy, a starting HierarchyNode
 * and a startingIncluded flag. All of these are plain auto-properties with no checks tying them
 * together.
 */
using System;
using VELMELIN.OLDDPM.Model.Enums;
using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model.TypedConcepts
{
    [Serializable]
    public class EnumerationMetric : Concept, IMetric
    {
        #region Properties
        public bool startingIncluded { get; set; }

        public IDomain Domain { get; set; }

        public HierarchyNode hierarchyStartingNode { get; set; }

        public Hierarchy Hierarchy { get; set; }

        public bool isUsable { get; set; }

        public PeriodType? PeriodType { get; set; }

        public BalanceType? BalanceType { get; set; }
        #endregion
    }
}
