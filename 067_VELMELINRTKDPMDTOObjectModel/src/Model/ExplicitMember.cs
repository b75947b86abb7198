/*
 * Domain member subclass that only adds the IExplicitMember interface, with no data.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class ExplicitMember : DomainMember, IExplicitMember {
    }
}
