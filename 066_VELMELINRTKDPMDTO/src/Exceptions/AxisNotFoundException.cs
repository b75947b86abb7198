/*
 * Exception type named for a missing axis; only a parameterless constructor.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class AxisNotFoundException : Exception
    {
        public AxisNotFoundException()
        {

        }
    }
}
