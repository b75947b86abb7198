using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;



using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations
{
    /// <summary>
    /// Represents a explicit member categorisation of a variable.
    /// </summary>
    public interface IExplicitCategorisation : ICategorisation
    {
        /// <summary>
        /// This default interface member forwards to ExplicitDimensionCode, so implementers only
        /// need to provide the newer property.
        /// </summary>
        [Obsolete("This property is obsolete, use ExplicitDimensionCode instead")]
        public DimensionCode ExplicitDimension => ExplicitDimensionCode;

        /// <summary>
        /// The code of the explicit dimension for this categorisation.
        /// </summary>
        DimensionCode ExplicitDimensionCode { get; }

        /// <summary>
        /// The member code of the explicit dimension.
        /// </summary>
        MemberCode MemberCode { get; }
    }
}
