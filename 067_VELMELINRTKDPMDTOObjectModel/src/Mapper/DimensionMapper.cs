/*
 * Maps a source dimension to a typed or explicit DTO dimension. Both the dimension and its domain
 * get a code made of owner code, concept code and release.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class DimensionMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.Dimension Map(VELMELIN.OLDDPM.Model.Dimension dimension) 
        {
            Model.Dimension dtoDimension;

            // Only TypedDimension is recognised; every other dimension becomes explicit.
            if (dimension is VELMELIN.OLDDPM.Model.TypedDimension)
                dtoDimension = new Model.TypedDimension();
            else
                dtoDimension = new Model.ExplicitDimension();

            dtoDimension.Code = new Code(dimension.Owner.Code, dimension.Code, dimension.Release);
            mapper.Map(dimension, dtoDimension);
            dtoDimension.ExternalCodes = dimension.ExternalCodes;
            // The domain must be a Concept, or this cast throws InvalidCastException.
            var domain = (Concept)dimension.Domain;
            dtoDimension.DomainCode = new Code(domain.Owner.Code, domain.Code, domain.Release);
            
            return dtoDimension;
        }
    }
}
