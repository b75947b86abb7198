using System;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines the DDS way of seeing a column in a table (fact or context)
    /// </summary>
    public interface IDDSColumn
    {
        /// <summary>
        /// Gets the database column name
        /// </summary>
        /// <remarks>
        /// Shall never be null.
        /// </remarks>
        string ColumnName { get; }
        /// <summary>
        /// Gets the row column code
        /// </summary>
        string RcCode { get; }
        /// <summary>
        /// Gets the IDDSRCCode
        /// </summary>
        [Obsolete]
        IDDSRCCode DDDRCCode { get; }
        /// <summary>
        /// Gets the IDDSRCCode
        /// </summary>
        IDDSRCCode DDSRCCode { get; }
        /// <summary>
        /// Gets the value type of the column
        /// </summary>
        DataType DataType { get; }
    }
}
