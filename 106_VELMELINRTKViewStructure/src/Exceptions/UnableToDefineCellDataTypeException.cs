/*
 * A parameterless exception with no message or data; its type alone identifies the failure.
 */
using System;

namespace VELMELIN.RTK.ViewStructure.Exceptions
{
	public class UnableToDefineCellDataTypeException : Exception
	{
		public UnableToDefineCellDataTypeException()
		{
		}
	}
}
