/*
 * Domain member concept keyed by a DomCode, adding nothing beyond the base concept.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model
{
    public class DomainMember : Concept<DomCode>, IDomainMember {
    }
}
