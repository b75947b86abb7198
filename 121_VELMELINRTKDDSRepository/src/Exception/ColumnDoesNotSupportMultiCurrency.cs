/*
 * Exception for a column that lacks multi-currency support.
 */
using System;

namespace VELMELIN.RTK.DDS.Repository.Exception
{
    /// <summary>
    /// Being an InvalidOperationException, it is also caught by handlers for that base type.
    /// </summary>
    public sealed class ColumnDoesNotSupportMultiCurrency : InvalidOperationException
    {
        public ColumnDoesNotSupportMultiCurrency(string index)
            : base($"Column {index} is not supporting multi currency.")
        {
        }
    }
}
