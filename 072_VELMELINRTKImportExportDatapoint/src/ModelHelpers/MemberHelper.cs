/*
 * Looks up explicit member labels in the cache that DTOHelperBase builds from the member
 * repository, keyed by database ID. An unknown ID throws.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    using VELMELIN.RTK.DPM.DTO.Codes;
    using VELMELIN.RTK.DPM.DTO.Model;
    using VELMELIN.RTK.DPM.DTO.Repository;

    public sealed class MemberHelper : DTOHelperBase<IExplicitMember, DomCode>, IMemberHelper
    {
        public MemberHelper(IMemberRepository repository) : base(repository)
        {
        }

        public string GetMemberLabel(int memberID)
        {
            return Cache[memberID];
        }
    }
}
