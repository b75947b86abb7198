/*
 * Exception type named for an unknown categorisation; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class UnknownCategorisationException : Exception
    {
        public UnknownCategorisationException()
        {

        }
    }
}
