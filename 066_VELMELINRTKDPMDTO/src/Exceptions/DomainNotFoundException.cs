/*
 * Exception type named for a missing domain; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class DomainNotFoundException : Exception
    {
        public DomainNotFoundException()
        {

        }
    }
}
