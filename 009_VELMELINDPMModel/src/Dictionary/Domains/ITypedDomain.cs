/*
 * Domain for typed values, giving the data type and whether values may be nil.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Commons;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

public interface ITypedDomain : IDomain
{
	DataType DataType { get; }
	bool IsNillable { get; }
}
