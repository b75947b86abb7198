/*
 * Framework concept keyed by a Code, adding nothing to the base concept.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class Framework : Concept<Code>, IFramework {
    }
}
