/*
 * Domain with an enumerated set of members, the hierarchies over them and a default member.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

public interface IExplicitDomain : IDomain
{
	IEnumerable<IHierarchy> Hierarchies { get; }
	IEnumerable<IMember> Members { get; }
	IMember DefaultMember { get; }
}
