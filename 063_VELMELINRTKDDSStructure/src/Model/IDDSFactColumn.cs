using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Defines the fact column as required by DDS
    /// </summary>
    public interface IDDSFactColumn : IDDSColumn
    {
        /// <summary>
        /// Gets the database table name of the fact column
        /// </summary>
        string FactTableName { get; }
        /// <summary>
        /// Gets the metric concept code
        /// </summary>
        ConceptCode Metric { get; }
        /// <summary>
        /// Gets an IEnumerable of dimensional categorisations for
        /// </summary>
        IEnumerable<IDimensionMemberPair> DimensionalCategorisation { get; }
        /// <summary>
        /// Defines if the fact requires to be converted to a currency that it may be in (magic conversion)
        /// </summary>
        bool IsMultiCurrency { get; }
    }
}
