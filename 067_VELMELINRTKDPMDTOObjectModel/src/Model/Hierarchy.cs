/*
 * Hierarchy concept keyed by a DomCode that also records the Code of its domain.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class Hierarchy : Concept<DomCode>, IHierarchy {
        public Code DomainCode { get; internal set; }
    }
}
