/*
 * Marker DTO for typed dimensions; DimensionMapper picks it for TypedDimension sources.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class TypedDimension: Dimension, DTO.Model.ITypedDimension
    {
    }
}
