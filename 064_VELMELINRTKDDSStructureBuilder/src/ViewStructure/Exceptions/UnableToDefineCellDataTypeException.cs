/*
 * Parameterless exception type with no message or inner exception.
 */
using System;


namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions
{
    public class UnableToDefineCellDataTypeException : Exception
    {
        public UnableToDefineCellDataTypeException() : base() { }
    }
}
