/*
 * Parameterless exception type with no message, data or inner exception of its own.
 */
using System;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions
{
    public class ShadedCellPositionsNotCompletedException : Exception
    {
        public ShadedCellPositionsNotCompletedException() : base() { }
    }
}
