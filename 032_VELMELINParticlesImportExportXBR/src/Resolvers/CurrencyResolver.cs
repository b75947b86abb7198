/*
 * Picks the unit QName for a numeric fact exported from a DDS row. Non-monetary columns get
 * xbrli:pure. Monetary ones use the report's currency unless the configured currency-approach
 * dimension and member apply, either through the cell's categorisations or through the row's value
 * on a semi-open context column of that dimension. In that case the currency is read from the row:
 * from the row's own currency for a multi-currency cell, otherwise from a semi-open context column
 * on the configured currency dimension, with the report currency as the fallback whenever nothing
 * is set.
 */
using Microsoft.Extensions.Logging;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public class CurrencyResolver : ICurrencyResolver
    {
        private readonly ILogger _logger;
        private readonly MultiCurrencyConfiguration _multiCurrencyConfiguration;
        private readonly ICategorisationRepository _categorisationRepository;

        public CurrencyResolver(ILogger<CurrencyResolver> logger, MultiCurrencyConfiguration multiCurrencyConfiguration, ICategorisationRepository categorisationRepository)
        {
            _logger = logger;
            _multiCurrencyConfiguration = multiCurrencyConfiguration;
            _categorisationRepository = categorisationRepository;
        }

        /// <summary>
        /// The data-type check runs first, so a non-monetary column never reaches the
        /// categorisation repository or the row lookups.
        /// </summary>
        public QName ResolveCurrency(IDdsRepositoryRow row, IDdsFactColumn factColumn, IReport report)
        {
            if (factColumn.DataType != Commons.DataType.Monetary)
                return new("http://www.xbrl.org/2003/instance", "xbrli", "pure");
            if (ShouldUseContextCurrency(row, factColumn))
                return GetDdsRowCurrency(row, factColumn, report);
            return report.Currency.ISOCurrencyCode;
        }

        /// <summary>
        /// Either test being true sends the lookup to the row; the categorisation test runs first
        /// and queries the repository by the cell's table cell code.
        /// </summary>
        private bool ShouldUseContextCurrency(IDdsRepositoryRow row, IDdsFactColumn factColumn)
        {
            return IsCategorisedWithCurrencyApproachDimensionMemberPair(factColumn) ||
                   IsContextWithCurrencyApproachDimensionMember(factColumn.DdsStructure, row);
        }

        private bool IsCategorisedWithCurrencyApproachDimensionMemberPair(IDdsFactColumn factColumn)
        {
            return _categorisationRepository
                .GetCategorisations(factColumn.Cell.TableCellCode)
                .Any(x => x.ExplicitDimensionCode.Equals(_multiCurrencyConfiguration
                    .CurrencyApproachDimension?.DimensionCode) && x.MemberCode.Equals(_multiCurrencyConfiguration.CurrencyApproachMember?.MemberCode));
        }

        /// <summary>
        /// Looks for the one semi-open context column categorised on the configured
        /// currency-approach dimension; more than one such column makes SingleOrDefault throw, and
        /// no column means false.
        /// </summary>
        private bool IsContextWithCurrencyApproachDimensionMember(IDdsStructure ddsStructure, IDdsRepositoryRow row)
        {
            var col = ddsStructure.ContextColumns.SingleOrDefault(x =>
                x.Axis is ISemiOpenAxis axis &&
                axis.SemiOpenCategorisation.ExplicitDimensionCode.Equals(_multiCurrencyConfiguration
                    .CurrencyApproachDimension?.DimensionCode));
            return col != null && _multiCurrencyConfiguration.CurrencyApproachMember.Equals(row[col]);
        }

        private QName GetDdsRowCurrency(IDdsRepositoryRow row, IDdsFactColumn factColumn, IReport report)
        {
            // For multi-currency cells the row supplies the currency for this fact column
            // directly, and a null result falls back to the report currency.
            if (factColumn.Cell.IsMultiCurrency)
            {
                ICurrencyMember? currency = row.GetCurrency(factColumn);

                if (currency != null)
                    return currency.ISOCurrencyCode;

                if (_logger.IsEnabled(LogLevel.Debug))
                    _logger.LogDebug(
                        "Currency for cell {cell} has not been set - using default report currency {currency}.",
                        factColumn.Cell, report.Currency);

                return report.Currency.ISOCurrencyCode;
            }

            // Otherwise the currency comes from a semi-open context column on the currency
            // dimension; if no such column exists or its row value is not an ICurrencyMember, the
            // report currency is used.
            var column = factColumn.DdsStructure.ContextColumns.SingleOrDefault(x =>
                x.Axis is ISemiOpenAxis axis &&
                axis.SemiOpenCategorisation.ExplicitDimensionCode.Equals(_multiCurrencyConfiguration
                    .CurrencyDimension?.DimensionCode));
            if (column != null)
            {
                if (row[column] is ICurrencyMember currency)
                    return currency.ISOCurrencyCode;

                if (_logger.IsEnabled(LogLevel.Debug))
                    _logger.LogDebug(
                        "Currency for cell {cell} on axis {axis} is not set - using default report currency {currency}.",
                        factColumn.Cell, column.Axis, report.Currency);
            }

            return report.Currency.ISOCurrencyCode;
        }
    }
}
