/*
 * Dimension over an explicit domain that adds a default member and hierarchies; Domain is
 * redeclared with new so callers get IExplicitDomain directly.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

public interface IExplicitDimension : IDimension<IExplicitDomain>
{
	IMember DefaultMember { get; }
	IEnumerable<IHierarchy> Hierarchies { get; }
	new IExplicitDomain Domain { get; }
}
