/*
 * Reads report-level facts from an XBRL-CSV report zip on disk, opening the file and each entry
 * only on first need. Four Lazy fields form a chain: the archive opens first, the structure helper
 * is built from it, and the helper's entry names are used to read the parameters CSV and the
 * report JSON, each once. The parameters become a name-to-value dictionary that the entity,
 * currency and date getters query. The module is found by matching the report JSON's single
 * extends reference against all modules. The owner must dispose the utility to close the archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import.ReportUtility
{
    public class XbrlCsvReportUtility : IXbrlCsvReportUtility
    {
        private readonly ICurrencyRepository _currencyRepository;
        private readonly IModuleRepository _moduleRepository;
        private readonly ICsvReader _csvReader;
        private readonly ICsvModelConverter _csvModelConverter;
        private readonly string _reportFilePath;
        private readonly IEbaReportStructureHelperFactory _ebaReportStructureHelperFactory;

        /// <summary>
        /// Opened on first use; Dispose closes it only if something has already opened it.
        /// </summary>
        private readonly Lazy<ZipArchive> _zipArchive;
        /// <summary>
        /// Parameters CSV as name to value, built once and shared by the entity, currency and date
        /// getters.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<string, string>> _parameters;
        /// <summary>
        /// Cached module, used by GetModule and by GetEntityIdentifier for its namespace map.
        /// </summary>
        private readonly Lazy<IModule> _module;
        private readonly Lazy<IEbaReportStructureHelper> _ebaReportStructureHelper;

        public XbrlCsvReportUtility(
            ICurrencyRepository currencyRepository,
            IModuleRepository moduleRepository,
            string reportFilePath,
            ICsvReader csvReader,
            ICsvModelConverter csvModelConverter,
            IEbaReportStructureHelperFactory ebaReportStructureHelperFactory)
        {
            _currencyRepository = currencyRepository;
            _moduleRepository = moduleRepository;
            _csvReader = csvReader;
            _csvModelConverter = csvModelConverter;
            _reportFilePath = reportFilePath;
            _ebaReportStructureHelperFactory = ebaReportStructureHelperFactory;

            _zipArchive = new Lazy<ZipArchive>(() => ZipFile.OpenRead(_reportFilePath));
            _ebaReportStructureHelper = new Lazy<IEbaReportStructureHelper>(() => _ebaReportStructureHelperFactory.CreateFromReportZipFile(_zipArchive.Value));
            _parameters = new Lazy<IReadOnlyDictionary<string, string>>(() =>
            {
                // A missing entry turns into FileNotFoundException here instead of a null further
                // on.
                var entry = _zipArchive.Value.GetEntry(_ebaReportStructureHelper.Value.ParametersEntry)
                ?? throw new FileNotFoundException("Parameters file was not found in the report.");
                using var parameterStream = entry.Open();
                var csvModel = _csvReader.Read(parameterStream);

                // Rows are keyed by their name column and valued by their value column; a repeated
                // name makes ToDictionary throw.
                return _csvModelConverter.TransformCsvRows(csvModel).ToDictionary(x => x["name"], x => x["value"]);

            });

            _module = new Lazy<IModule>(() =>
            {
                var entry = _zipArchive.Value.GetEntry(_ebaReportStructureHelper.Value.ReportEntry)
                ?? throw new FileNotFoundException("report.json file was not found in the report.");
                using var reportStream = entry.Open();
                var report = JsonSerializer.Deserialize<ReportJson>(reportStream, Constants.CamelCaseSerializerOptions);

                // Single requires the report JSON to extend exactly one reference; zero or several
                // throw.
                var refModuleCode = report.DocumentInfo.Extends.Single();

                // Exactly one module must have a JsonSchemaRef equal to that reference, otherwise
                // Single throws.
                return _moduleRepository.GetAll().Single(x => x.JsonSchemaRef == refModuleCode);
            });
        }

        public void Dispose()
        {
            // Checking IsValueCreated keeps Dispose from opening the file just to close it.
            if (_zipArchive.IsValueCreated)
                _zipArchive.Value.Dispose();
        }

        public (string Identifier, string Scheme) GetEntityIdentifier()
        {
            if (!_parameters.Value.TryGetValue("entityID", out var entityId))
                throw new KeyNotFoundException("Unable to find entityID parameter in parameters file.");

            // The identifier is the text after the last colon and the scheme is everything before
            // it, so "pre:mid:ABC" gives identifier "ABC" and scheme "pre:mid".
            var splittedIdentifier = entityId.Split(':');

            var identifier = splittedIdentifier.Last();
            var scheme = string.Join(':', splittedIdentifier[..^1]);

            // The module's CsvJson external code holds the module JSON bytes; if its namespaces
            // contain the scheme as a key, the mapped value replaces it, otherwise the split
            // scheme is kept.
            var jsonModel = JsonSerializer.Deserialize<ModuleJson>(_module.Value.ExternalCodes["CsvJson"] as byte[],
                Constants.CamelCaseSerializerOptions);

            if (jsonModel.DocumentInfo.Namespaces.TryGetValue(scheme, out var prefixedScheme))
                scheme = prefixedScheme;

            return (identifier, scheme);
        }

        public IModule GetModule() => _module.Value;

        public ICurrency GetReportCurrency()
        {
            if (!_parameters.Value.TryGetValue("baseCurrency", out var baseCurrency))
                throw new KeyNotFoundException("Unable to find baseCurrency parameter in parameters file.");

            // The currency code is the part after the first colon, so "pre:EUR" gives "EUR"; a
            // value with no colon throws IndexOutOfRangeException.
            return _currencyRepository.GetByISOCode(baseCurrency.Split(':')[1]);
        }

        public DateTime GetReportDate()
        {
            if (!_parameters.Value.TryGetValue("refPeriod", out var refPeriod))
                throw new KeyNotFoundException("Unable to find refPeriod parameter in parameters file.");

            // Only the exact yyyy-MM-dd form is accepted, anything else throws FormatException;
            // the result has a midnight time and Unspecified kind.
            var dateOnlyRefPeriod = DateOnly.ParseExact(refPeriod, "yyyy-MM-dd");
            return new DateTime(dateOnlyRefPeriod.Year, dateOnlyRefPeriod.Month, dateOnlyRefPeriod.Day);
        }
    }

}
