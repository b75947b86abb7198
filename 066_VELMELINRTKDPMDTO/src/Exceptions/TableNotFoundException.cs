/*
 * Exception type named for a missing table; parameterless constructor only.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class TableNotFoundException : Exception
    {
        public TableNotFoundException()
        {

        }
    }
}
