/*
 * Exception type named for a missing hierarchy; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class HierarchyNotFoundException : Exception
    {
        public HierarchyNotFoundException()
        {

        }
    }
}
