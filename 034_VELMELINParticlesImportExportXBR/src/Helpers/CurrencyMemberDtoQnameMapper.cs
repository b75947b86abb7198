/*
 * Specialises the generic QName mapper for currency members, indexing them by their ISO currency
 * code QName rather than by their own QName.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Helpers
{
    public sealed class CurrencyMemberDtoQnameMapper : DtoQnameMapper<ICurrencyMember, MemberCode>
    {
        public CurrencyMemberDtoQnameMapper(IRepository<ICurrencyMember, MemberCode> repository) 
            : base(repository)
        {
        }

        protected override QName GetQName(ICurrencyMember modelObject) => modelObject.ISOCurrencyCode;
    }
}
