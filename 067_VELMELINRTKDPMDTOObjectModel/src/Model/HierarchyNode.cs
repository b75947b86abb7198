/*
 * Hierarchy node keyed by a DomHierCode, carrying a member code, an abstract flag, a numeric
 * weight and a comparison operator held as a plain string.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class HierarchyNode : Concept<DomHierCode>, IHierarchyNode {
        public string ComparisonOperator { get; internal set; }
        public bool IsAbstract { get; internal set; }
        public DomCode MemberCode { get; internal set; }
        public double Weight { get; internal set; }
    }
}
