using VELMELIN.DPM.Model.Dictionary.Dimensions;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions
{
    /// <summary>
    /// DTO object that represents a dimension of values.
    /// </summary>
    public sealed class TypedDimension
        : Dimension, ITypedDimension
    {
        /// <summary>
        /// Initializes a new instance of the TypedDimension class.
        /// </summary>
        /// <param name="typedDimension">The dimension to copy.</param>
        public TypedDimension(VELMELIN.DPM.Model.Dictionary.Dimensions.ITypedDimension typedDimension)
            : base(typedDimension)
        { }
    }
}
