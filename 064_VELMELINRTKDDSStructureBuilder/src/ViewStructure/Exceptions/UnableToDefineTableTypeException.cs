/*
 * Parameterless exception carrying no message, data or inner exception.
 */
using System;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions
{
    public class UnableToDefineTableTypeException : Exception
    {
        public UnableToDefineTableTypeException() : base() { }
    }
}
