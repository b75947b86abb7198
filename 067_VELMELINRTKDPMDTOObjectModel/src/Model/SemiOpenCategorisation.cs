/*
 * Semi-open categorisation filled by DimensionalCategorisationMapper with dimension and hierarchy
 * codes and database ids. Its node member code stays null when the source has no member.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class SemiOpenCategorisation : DimensionalCatergorisation, ISemiOpenCategorisation
    {
        public DomCode HierarchyCode { get; internal set; }        
        public DomCode HierarchyNodeMemberCode { get; internal set; }        
        public Code DimensionCode { get; internal set; }
        public int DimensionID { get; internal set; }
        public int DomainID { get; internal set; }
    }
}
