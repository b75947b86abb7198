/*
 * Exception type named for a missing dimension; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class DimensionNotFound : Exception
    {
        public DimensionNotFound()
        {

        }
    }
}
