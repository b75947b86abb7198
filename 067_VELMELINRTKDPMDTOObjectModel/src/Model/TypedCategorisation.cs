/*
 * Typed categorisation filled by DimensionalCategorisationMapper with the codes and database ids
 * of the typed dimension and its domain.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class TypedCategorisation : DimensionalCatergorisation, ITypedCategorisation
    {
        public Code TypedDimensionCode { get; internal set; }        
        public Code TypedDomainCode { get; internal set; }
        public int DimensionID { get; internal set; }
        public int DomainID { get; internal set; }
    }
}
