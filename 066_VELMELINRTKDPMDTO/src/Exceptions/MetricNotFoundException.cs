/*
 * Exception type named for a missing metric; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class MetricNotFoundException : Exception
    {
        public MetricNotFoundException()
        {

        }
    }
}
