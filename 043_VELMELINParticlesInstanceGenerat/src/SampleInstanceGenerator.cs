/*
 * Builds and persists one sample report for a generation input. The draft report is created first,
 * and its DDS mapping is resolved from it. The helper fills that mapping with generated data using
 * the input's emptiness probability, table multiplicator and ranges. Only then is the report
 * saved, followed by its filing indicators and finally the mapping data.
 */
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.MappingUtility;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;
using VELMELIN.Particles.InstanceGenerator.Models;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.InstanceGenerator
{
    public class SampleInstanceGenerator : ISampleInstanceGenerator
    {
        private readonly IInstanceGeneratorHelper _instanceGeneratorHelper;
        private readonly IDdsMappingUtility _mappingUtility;
        private readonly IReportRepository _reportRepository;
        private readonly IFilingIndicatorRepository _filingIndicatorRepository;
        private readonly IModuleRepository _moduleRepository;
        private readonly ILogger _logger;

        public SampleInstanceGenerator(IInstanceGeneratorHelper instanceGeneratorHelper, IDdsMappingUtility mappingUtility, IReportRepository reportRepository, IFilingIndicatorRepository filingIndicatorRepository, IModuleRepository moduleRepository, ILogger<SampleInstanceGenerator> logger)
        {
            _instanceGeneratorHelper = instanceGeneratorHelper;
            _mappingUtility = mappingUtility;
            _reportRepository = reportRepository;
            _filingIndicatorRepository = filingIndicatorRepository;
            _moduleRepository = moduleRepository;
            _logger = logger;
        }

        public IReport GenerateSampleInstance(IReportGenerationInput input)
        {
            var report = CreateReport(input);
            _logger.LogInformation("Resolving DDS mapping.");
            var mapping = GetDDSMapping(report);
            _logger.LogInformation("Generating data.");

            // A multiplicator supplied in the input wins. Otherwise one is built from the module
            // code and the requested open table rows.
            var tableMultiplicatorDictionary = input.TableMultiplicator ??
                                               _instanceGeneratorHelper.CreateTableMultiplicator(report.Module.ModuleCode, input.OpenTableRows);

            _instanceGeneratorHelper.GenerateInstanceData(mapping, input.EmptinessProbability, tableMultiplicatorDictionary, input.FactRangesConfiguration);
            _logger.LogInformation("Saving instance to database.");
            // The report is written before the filing indicators, which are looked up with this
            // report and constructed against it. The generated mapping data is saved last.
            _reportRepository.CreateNewReport(report);
            CreateFilingIndicators(report);
            _instanceGeneratorHelper.SaveInstance(mapping);
            return report;
        }

        private IDraftReport CreateReport(IReportGenerationInput input)
        {
            _logger.LogInformation("Creating report.");
            // The draft is stamped with the local time of generation. The module is resolved by
            // code at this point.
            return new DraftReport(_moduleRepository.GetByCode(input.ModuleCode), input.ReportName, input.EntityIdentifier.Scheme, input.EntityIdentifier.Identifier, DateTime.Now, input.Currency);
        }

        private void CreateFilingIndicators(IReport report)
        {
            _logger.LogInformation("Create filing indicators for report.");
            // Each indicator the repository returns for the report is recreated with both flags
            // set to true and bound to this report. The Select is lazy, so it runs once, inside
            // the loop.
            var filingIndicatorsForReport = _filingIndicatorRepository.GetFilingIndicatorsForReport(report).Select(x => new FilingIndicator(true, true, x.Table, report));
            foreach (var filingIndicator in filingIndicatorsForReport)
            {
                _filingIndicatorRepository.SetFilingIndicator(filingIndicator);
            }
        }

        private IReadOnlyDictionary<IDdsStructure, IDdsRepository> GetDDSMapping(IReport report) => _mappingUtility.GetDdsMapping(report);
    }
}
