/*
 * Exception type named for a missing taxonomy; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class TaxonomyNotFoundException : Exception
    {
        public TaxonomyNotFoundException()
        {

        }
    }
}
