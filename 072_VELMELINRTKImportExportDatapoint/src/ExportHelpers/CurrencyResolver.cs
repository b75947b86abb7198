/*
 * Picks the currency text for a fact. Single-currency monetary columns take the report's currency,
 * and multi-currency ones turn the row's own currency ID into a label. Everything else gets an
 * empty string.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    using VELMELIN.RTK.DDS.Repository;
    using VELMELIN.RTK.DDS.Structure.Model;
    using VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers;
    using VELMELIN.RTK.ReportRepository;
    using VELMELIN.RTK.Utilities.Enums;

    public sealed class CurrencyResolver : ICurrencyResolver
    {
        private readonly ICurrencyHelper _currencyHelper;

        public CurrencyResolver(ICurrencyHelper currencyHelper)
        {
            _currencyHelper = currencyHelper;
        }

        public string GetCurrency(IDDSFactColumn factColumn, IDDSRow ddsRow, IReport report)
        {
            if (factColumn.DataType == DataType.MONETARY)
            {
                if (!factColumn.IsMultiCurrency)
                    return report.Currency;

                int? currencyID = ddsRow.GetCurrency(factColumn.ColumnName);

                if (currencyID.HasValue)
                    return _currencyHelper.GetCurrencyLabel(currencyID.Value);

                // A multi-currency column with no currency ID on this row yields an empty cell
                // rather than a failed lookup.
                return string.Empty;
            }                

            return string.Empty;
        }
    }
}
