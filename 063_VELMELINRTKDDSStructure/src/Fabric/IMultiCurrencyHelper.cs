namespace VELMELIN.RTK.DDS.Structure.Fabric
{
    /// <summary>
    /// Define the multi currency helper for processine IDDSStructures
    /// </summary>
    public interface IMultiCurrencyHelper
    {
        /// <summary>
        /// Defines if metric is multicurrency
        /// </summary>
        /// <param name="tableCode">The table code where the metric lives</param>
        /// <param name="columnCode">The metric code</param>
        /// <returns>True if the metric is multi currency else false</returns>
        bool IsMultiCurrency(string tableCode, string columnCode);
    }
}
