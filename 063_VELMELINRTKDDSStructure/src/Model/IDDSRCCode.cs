namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// The DDS definition of an rc code
    /// </summary>
    public interface IDDSRCCode
    {
        /// <summary>
        /// Gets the Row code
        /// </summary>
        string RowCode { get; }
        /// <summary>
        /// Gets the Column Code
        /// </summary>
        string ColumnCode { get; }
        /// <summary>
        /// Gets the Sheet Code
        /// </summary>
        string SheetCode { get; }
        /// <summary>
        /// Gets the combined code.
        /// </summary>
        /// <remarks>
        /// This is the combination of Row, Column and sheet codes in the form R_C_S.
        /// E.g. an rc code or 11_8_
        /// </remarks>
        string CombinedCode { get; }
    }
}
