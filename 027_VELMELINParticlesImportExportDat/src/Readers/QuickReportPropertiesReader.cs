/*
 * Reads report-level properties from the "Properties" sheet of a workbook stream. Each property
 * comes from a fixed position, numbered 5 to 9, paired with 2 in the cell address. Every getter
 * returns a Result whose IsSuccess is false when the cell is empty or its text cannot be turned
 * into the requested object. Module and currency are looked up by code in their repositories, and
 * the period is converted from a numeric serial date. The workbook helper is opened in the
 * constructor and released in Dispose.
 */
using VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers
{
    public sealed class QuickReportPropertiesReader : IReportPropertiesReader, IDisposable
    {
        private readonly IModuleRepository _moduleRepository;
        private readonly ICurrencyRepository _currencyRepository;
        private readonly OpenXMLWorkbookHelper _workbookHelper;

        public QuickReportPropertiesReader(IModuleRepository moduleRepository, ICurrencyRepository currencyRepository, Stream stream)
        {
            _moduleRepository = moduleRepository;
            _currencyRepository = currencyRepository;
            _workbookHelper = new OpenXMLWorkbookHelper(stream, "Properties");
        }

        public Result<ICurrency> GetCurrency()
        {
            var currencyResult = GetCellResult(7);
            if (currencyResult.IsSuccess)
            {
                // Matches the cell text against each currency's ISO code local name.
                // SingleOrDefault throws if more than one currency matches.
                var currency = _currencyRepository.GetAll().SingleOrDefault(x => x.ISOCurrencyCode.LocalName == currencyResult.Value);
                if (currency != null)
                    return new Result<ICurrency>(true, currency);
            }

            return new Result<ICurrency>(false, null);
        }

        public Result<string> GetIdentifier() => GetCellResult(8);

        public Result<string> GetIdentifierSchema() => GetCellResult(9);

        public Result<IModule> GetModule()
        {
            var moduleCode = GetCellResult(5);
            if (moduleCode.IsSuccess)
            {
                // Matches against the module business code. More than one match throws rather than
                // failing softly.
                var module = _moduleRepository.GetAll().SingleOrDefault(x => x.ModuleCode.BusinessCode == moduleCode.Value);
                if (module != null)
                    return new Result<IModule>(true, module);
            }
            
            return new Result<IModule>(false, null);
        }

        public Result<DateTime> GetPeriod()
        {
            var datetimeResult = GetCellResult(6);
            if (datetimeResult.IsSuccess)
            {
                // The cell text must be an OLE Automation date number, where the fractional part
                // is the time of day, so 0.5 adds twelve hours. Text that does not parse as a
                // double gives a failed result.
                if (double.TryParse(datetimeResult.Value, out var d))
                {
                    var dateTime = DateTime.FromOADate(d);
                    return new Result<DateTime>(true, dateTime);
                }
            }

            return new Result<DateTime>(false, default);
        }

        private Result<string> GetCellResult(int row)
        {
            var value = _workbookHelper.GetCell(new CellAddress(2, row));
            // Null and empty text both count as failure, and the raw value is still carried in the
            // result.
            return new Result<string>(value != null && value != string.Empty, value);
        }

        /// <summary>
        /// Exceptions thrown while releasing the workbook helper are swallowed, so Dispose never
        /// throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _workbookHelper.Dispose();
            }
            catch
            {
                //ignore ...
            }
        }
    }

    /// <summary>
    /// Pairs a value with a success flag. A default instance has IsSuccess false, and Value may
    /// hold data even when IsSuccess is false.
    /// </summary>
    public struct Result<T>
    {
        public Result(bool isSuccess, T? value = default)
        {
            Value = value;
            IsSuccess = isSuccess;
        }

        public T? Value { get; }

        public bool IsSuccess { get; }
    }
}
