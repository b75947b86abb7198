/*
 * Generic dimension that exposes its domain as the specific domain type T.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.DPM.Model.Dictionary.Dimensions;

public interface IDimension<T> : IDimension
	where T : class, IDomain
{
	T Domain { get; }
}
