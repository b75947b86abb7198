/*
 * Lower and upper bounds of a value range, typed as object.
 */
using System;

namespace VELMELIN.RTK.DDSInstanceGenerator.Interfaces
{
	public interface IRangeValues
	{
		Object MinimumValue { get; }
		Object MaximumValue{ get; }
	}
}
