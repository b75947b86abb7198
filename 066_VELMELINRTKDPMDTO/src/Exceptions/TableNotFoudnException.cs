/*
 * TableNotFoudnException is a separate type from TableNotFoundException; catching one misses the
 * other.
 */
using System;

namespace VELMELIN.RTK.DPM.DTO.Exceptions
{
    public class TableNotFoudnException : Exception
    {
        public TableNotFoudnException()
        {

        }
    }
}
