/*
 * Exception type named for a missing hierarchy node; parameterless constructor.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class HierarchyNodeNotFoundException : Exception
    {
        public HierarchyNodeNotFoundException()
        {

        }
    }
}
