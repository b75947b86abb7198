/*
 * Exception type named for a missing framework; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class FrameworkNotFoundException : Exception
    {
        public FrameworkNotFoundException()
        {

        }
    }
}
