/*
 * Holds the shared repositories, CSV reader, row converter and structure-helper factory, and
 * passes them with a file path to a new XbrlCsvReportUtility on each request. The factory keeps no
 * per-report state. Each utility opens its own archive lazily, so the caller owns the returned
 * utility and must dispose it.
 */
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility
{
    public class XbrlCsvReportUtilityFactory : IXbrlCsvReportUtilityFactory
    {
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IModuleRepository _moduleRepository;
        private readonly ICsvReader _csvReader;
        private readonly ICsvModelConverter _csvModelConverter;
        private readonly IEbaReportStructureHelperFactory _ebaReportStructureHelperFactory;

        public XbrlCsvReportUtilityFactory(
            ICurrencyRepository currencyRepository,
            IModuleRepository moduleRepository,
            ICsvReader csvReader,
            ICsvModelConverter csvModelConverter,
            IEbaReportStructureHelperFactory ebaReportStructureHelperFactory)
        {
            _currencyRepository = currencyRepository;
            _moduleRepository = moduleRepository;
            _csvReader = csvReader;
            _csvModelConverter = csvModelConverter;
            _ebaReportStructureHelperFactory = ebaReportStructureHelperFactory;
        }

        /// <summary>
        /// The file is neither opened nor checked here; a bad path only fails when a getter first
        /// touches the archive.
        /// </summary>
        public IXbrlCsvReportUtility CreateUtilityForReport(string reportFilePath)
            => new XbrlCsvReportUtility(_currencyRepository, _moduleRepository, reportFilePath, _csvReader, _csvModelConverter, _ebaReportStructureHelperFactory);
    }

}
