/*
 * Exception type named for an unknown domain; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class UnknownDomainException : Exception
    {
        public UnknownDomainException()
        {

        }
    }
}
