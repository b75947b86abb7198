/*
 * Exception raised when a named column is missing from a row.
 */
using System;

namespace VELMELIN.RTK.DDS.Repository.Exception
{
    public class ColumnNotFoundException : System.Exception
    {
        public ColumnNotFoundException(string column)
            : base($"Column {column} was not found in DDS row.")
        {
        }
    }
}
