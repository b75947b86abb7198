/*
 * Abstract categorisation that names a domain member by DomCode together with the numeric domain
 * and member IDs; all three are set only within this assembly.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public abstract class ExplicitDimensionalCategorisation : DimensionalCatergorisation, IExplicitDimensionalCategorisation {
        public DomCode MemberCode { get; internal set; }
        public int DomainID { get; internal set; }
        public int MemberID { get; internal set; }
    }
}
