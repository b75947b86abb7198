/*
 * Imports an XBRL-CSV report zip, read from a stream, into a report and its DDS repositories. It
 * first reads the filing indicators CSV. It then decodes the module JSON stored on the report's
 * module and resolves a table mapping type from the module code. That one type selects both the
 * mapper that pairs CSV table files with DDS structures and the table importer. Each mapped table
 * file is then read and imported in turn. A failure on one table is logged and skipped, while a
 * failure before the loop ends the whole import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import
{
    public class XbrlCsvImporter : IXbrlCsvImporter
    {
        private readonly IFilingInficatorsImporter _filingIndicatorsImporter;
        private readonly IFactory<ITableImporter> _tableImporterFactory;
        private readonly ICsvReader _csvReader;
        private readonly IEbaReportStructureHelperFactory _ebaReportStructureHelperFactory;
        private readonly IFactory<ITableDdsMapper> _tableDdsMapperFactory;
        private readonly ITableMappingTypeResolver _tableMappingTypeResolver;
        private readonly ILogger _logger;

        public XbrlCsvImporter(
            IFilingInficatorsImporter filingIndicatorsImporter,
            IFactory<ITableImporter> tableImporterFactory,
            ICsvReader csvReader,
            IEbaReportStructureHelperFactory ebaReportStructureHelperFactory,
            IFactory<ITableDdsMapper> tableDdsMapperFactory,
            ITableMappingTypeResolver tableMappingTypeResolver,
            ILogger<XbrlCsvImporter> logger)
        {
            _filingIndicatorsImporter = filingIndicatorsImporter;
            _tableImporterFactory = tableImporterFactory;
            _csvReader = csvReader;
            _ebaReportStructureHelperFactory = ebaReportStructureHelperFactory;
            _tableDdsMapperFactory = tableDdsMapperFactory;
            _tableMappingTypeResolver = tableMappingTypeResolver;
            _logger = logger;
        }
        public void Import(
            IReport report,
            IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsReportMapping,
            Stream inputStream)
        {
            // The ZipArchive is created without leaveOpen, so disposing it at the end of Import
            // also disposes inputStream.
            using var zipArchive = new ZipArchive(inputStream, ZipArchiveMode.Read);
            var structureHelper = _ebaReportStructureHelperFactory.CreateFromReportZipFile(zipArchive);

            // Filing indicators are imported before any table and outside the try, so any failure
            // here, including a missing entry, ends the import.
            using (var filingIndicatorsStream = zipArchive.GetEntry(structureHelper.FilingIndicatorsEntry).Open())
            {
                var filingIndicatorsModel = _csvReader.Read(filingIndicatorsStream);
                // Only the tables behind the DDS structures in the mapping are passed along.
                _filingIndicatorsImporter.ImportFilingIndicators(filingIndicatorsModel, report, ddsReportMapping.Keys.Select(x => x.Table));
            }

            // Same CsvJson external code the report utility decodes; its namespaces are later
            // handed to every table import.
            var jsonModel = JsonSerializer.Deserialize<ModuleJson>(
                report.Module.ExternalCodes["CsvJson"] as byte[],
                Constants.CamelCaseSerializerOptions); ;

            // Using one resolved type for both the mapper and the importer keeps the pairing of
            // tables and the way they are imported consistent.
            var tableMappingType = _tableMappingTypeResolver.Resolve(report.Module.ModuleCode);

            var tableDdsMapper = _tableDdsMapperFactory.CreateObject(tableMappingType);

            var csvTableMappings = tableDdsMapper.GetCsvTablesMapping(ddsReportMapping.Keys, jsonModel);

            var tableImporter = _tableImporterFactory.CreateObject(tableMappingType);

            foreach (var tableMapping in csvTableMappings)
            {
                // A failure for one table, such as a missing entry or an unreadable CSV, is logged
                // with the file name and skipped, so the import can finish with tables left out.
                try
                {
                    // Each entry stream is disposed before the next table is read.
                    using var tableStream = zipArchive.GetEntry(structureHelper.GetTableEntry(tableMapping.CsvFileName)).Open();
                    var tableModel = _csvReader.Read(tableStream);
                    tableImporter.Import(tableModel, tableMapping.Json, tableMapping.DdsStructures, ddsReportMapping, jsonModel.DocumentInfo.Namespaces);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Unable to import table file {TableFile}.", tableMapping.CsvFileName);
                }

            }
        }
    }
}
