/*
 * Abstract base for dimension DTOs built from a model dimension. The one-argument constructor
 * derives a DimensionCode from the source and forwards it, along with the source's Code as the
 * name and the source itself as the concept, to the three-argument constructor. That constructor
 * hands code and concept to CodedConcept and stores the name, and DimensionCode reads the typed
 * code back from the base.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions
{
    /// <summary>
    /// DTO object that represents a dimension of values.
    /// </summary>
    public abstract class Dimension
        : CodedConcept<DimensionCode>, IDimension
    {
        /// <summary>
        /// ExplicitDimension and TypedDimension go through here, so their code and QName both come
        /// from the same source dimension.
        /// </summary>
        protected Dimension(VELMELIN.DPM.Model.Dictionary.Dimensions.IDimension dimension)
            : this(
                new DimensionCode(dimension),
                dimension.Code,
                dimension
            )
        { }

        /// <summary>
        /// Code, name and concept are taken as given; nothing here checks that they describe one
        /// dimension.
        /// </summary>
        protected Dimension(
            DimensionCode dimensionCode,
            VELMELIN.DPM.Model.Codes.QName qName,
            VELMELIN.DPM.Model.Concepts.IConcept concept
        ) : base(dimensionCode, concept)
        {
            QName = qName;
        }

        /// <summary>
        /// the name of the dimension.
        /// </summary>
        public VELMELIN.DPM.Model.Codes.QName QName { get; }

        /// <summary>
        /// The dimension code.
        /// </summary>
        public DimensionCode DimensionCode => StronglyTypedCode;
    }
}
