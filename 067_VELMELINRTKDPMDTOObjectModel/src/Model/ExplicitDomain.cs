/*
 * Domain with a default member code whose setter, unlike the others here, is public.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Model {
    public class ExplicitDomain : Domain, IExplicitDomain {
        public DomCode DefaultMemberCode { get; set; }
    }
}
