/*
 * Node in a metric hierarchy, keyed by a hierarchy code, with its metric's code, weight,
 * comparison operator and abstract flag.
 */
using VELMELIN.RTK.DPM.DTO.Codes;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class MetricHierarchyNode : Concept<HierCode>, DTO.Model.IMetricHierarchyNode
    {
        public string ComparisonOperator { get; internal set; }        
        public bool IsAbstract { get; internal set; }
        public Code MetricCode { get; internal set; }
        public double Weight { get; internal set; }
    }
}
