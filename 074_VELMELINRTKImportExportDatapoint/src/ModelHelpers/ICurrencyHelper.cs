/*
 * Contract for mapping a currency label to its ID, or to null.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface ICurrencyHelper
    {
        int? GetCurrencyID(string currencyLabel);
    }
}
