/*
 * Exception type named for a missing table group; parameterless constructor.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class TableGroupNotFoundException : Exception
    {
        public TableGroupNotFoundException()
        {

        }
    }
}
