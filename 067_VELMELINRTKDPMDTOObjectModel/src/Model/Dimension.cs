/*
 * Abstract dimension concept keyed by a Code that also records its domain's Code.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public abstract class Dimension : Concept<Code>, IDimension {
        public Code DomainCode { get; internal set; }
    }
}
