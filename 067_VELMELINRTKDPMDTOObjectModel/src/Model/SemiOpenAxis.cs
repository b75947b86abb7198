/*
 * Semi-open axis holding one semi-open categorisation and the IsMemberIncluded flag that
 * AxisMapper copies.
 */
using VELMELIN.RTK.DPM.DTO.Enums;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class SemiOpenAxis : Axis, DTO.Model.ISemiOpenAxis
    {
        public bool IsMemberIncluded { get; internal set; }
        public DTO.Model.ISemiOpenCategorisation DimensionalCategorisation { get; internal set; }
    }
}
