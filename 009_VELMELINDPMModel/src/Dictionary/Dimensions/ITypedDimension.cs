/*
 * Dimension over a typed domain, redeclaring Domain to return ITypedDomain.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

public interface ITypedDimension : IDimension<ITypedDomain>
{
	new ITypedDomain Domain { get; }
}
