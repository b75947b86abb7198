/*
 * Axis concept keyed by a FraTaxTabCode, adding an orientation that only this assembly can set.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class Axis : Concept<FraTaxTabCode>, IAxis {
        public AxisOrientation AxisType { get; internal set; }
    }
}
