/*
 * Exception type named for a missing ordinate; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class OrdinateNotFoundException : Exception
    {
        public OrdinateNotFoundException()
        {

        }
    }
}
