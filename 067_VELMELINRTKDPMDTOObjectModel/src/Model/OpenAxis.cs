/*
 * Open axis whose categorisation is a single typed categorisation.
 */
using VELMELIN.RTK.DPM.DTO.Enums;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class OpenAxis : Axis, DTO.Model.IOpenAxis
    {
        public DTO.Model.ITypedCategorisation DimensionalCategorisation { get; set; }
    }
}
