/*
 * Declares a mapping from an integer currency identifier to its text label.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    public interface ICurrencyHelper
    {
        string GetCurrencyLabel(int currencyID);
    }
}
