/*
 * Exception type named for a missing member; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class MemberNotFoundException : Exception
    {
        public MemberNotFoundException()
        {

        }
    }
}
