/*
 * Explicit dimensional categorisation that also records the dimension it belongs to, by its Code
 * and numeric ID.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class DimensionMember : ExplicitDimensionalCategorisation, IDimensionMember {
        public Code DimensionCode { get; internal set; }
        public int DimensionID { get; internal set; }
    }
}
