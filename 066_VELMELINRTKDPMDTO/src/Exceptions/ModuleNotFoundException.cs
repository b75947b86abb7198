/*
 * Exception type named for a missing module; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class ModuleNotFoundException : Exception
    {
        public ModuleNotFoundException()
        {

        }
    }
}
