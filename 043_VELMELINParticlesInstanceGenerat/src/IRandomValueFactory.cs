/*
 * Source of random values: a scalar for a data type within configured ranges, or a member picked
 * from candidates; the one-argument overload passes a null default member.
 */
using VELMELIN.Commons;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator;

public interface IRandomValueFactory
{
    object GetValue(DataType dataType, IRangesConfiguration factRangeConfiguration);
    IMember GetMemberValue(IEnumerable<IMember> members) => GetMemberValue(members, null);
    IMember GetMemberValue(IEnumerable<IMember> members, IMember defaultMember);
}
