/*
 * Writes a whole report as a zip package into the output stream. Entry paths come from a structure
 * helper chosen by report name. The module's stored JSON drives the report JSON entry, and a
 * mapping type resolved from the module code selects both the table-to-DDS mapper and the table
 * CSV mapper. Entries are written in a fixed order: package descriptor, parameters, report JSON,
 * filing indicators, then one CSV per table. A table that fails to map or write is logged and
 * removed, while failures in earlier steps propagate.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaStructure;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using System.IO.Compression;
using System.Text.Json;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public class ReportBuilder : IReportBuilder
{
    private readonly ICsvWriter _csvWriter;
    private readonly IReportMapper _reportMapper;
    private readonly IEbaParametersMapper _parametersMapper;
    private readonly IFilingIndicatorsMapper _filingIndicatorsMapper;
    private readonly IFactory<ICsvTableMapper> _tableMapperFactory;
    private readonly IEbaReportStructureHelperFactory _ebaReportStructureHelperFactory;
    private readonly IFactory<ITableDdsMapper> _tableDdsMapperFactory;
    private readonly ITableMappingTypeResolver _tableMappingTypeResolver;
    private readonly IUsedJsonDecimalsHelper _usedJsonDecimalsHelper;
    private readonly ILogger<ReportBuilder> _logger;


    /// <summary>
    /// Fixed JSON body of the report package descriptor entry, written unchanged for every report.
    /// </summary>
    private const string ReportPackageJson = "{\"documentInfo\": {\"documentType\": \"https://xbrl.org/report-package/2023\"}}";

    public ReportBuilder(
        ICsvWriter csvWriter,
        IReportMapper reportMapper,
        IEbaParametersMapper parametersMapper,
        IFilingIndicatorsMapper filingIndicatorsMapper,
        IFactory<ICsvTableMapper> tableMapperFactory,
        IEbaReportStructureHelperFactory ebaReportStructureHelperFactory,
        ILogger<ReportBuilder> logger,
        ITableMappingTypeResolver tableMappingTypeResolver,
        IFactory<ITableDdsMapper> tableDdsMapperFactory,
        IUsedJsonDecimalsHelper usedJsonDecimalsHelper
    )
    {
        _csvWriter = csvWriter;
        _reportMapper = reportMapper;
        _parametersMapper = parametersMapper;
        _filingIndicatorsMapper = filingIndicatorsMapper;
        _tableMapperFactory = tableMapperFactory;
        _ebaReportStructureHelperFactory = ebaReportStructureHelperFactory;
        _logger = logger;
        _tableMappingTypeResolver = tableMappingTypeResolver;
        _tableDdsMapperFactory = tableDdsMapperFactory;
        _usedJsonDecimalsHelper = usedJsonDecimalsHelper;
    }

    public void Export(
        IReport report,
        IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsReportMapping,
        Stream outputStream
    )
    {
        IEbaReportStructureHelper ebaReportStructureHelper = _ebaReportStructureHelperFactory.CreateFromReportName(
            report.Name
        );

        // Update mode needs a readable, writable, seekable stream; the archive is disposed at
        // method end, which finishes the zip and, since leaveOpen is not set, also closes
        // outputStream.
        using var zipArchive = new ZipArchive(outputStream, ZipArchiveMode.Update);

        ZipArchiveEntry reportPackageEntry = zipArchive.CreateEntry(ebaReportStructureHelper.ReportPackageEntry);
        // Disposing the writer flushes the JSON text and closes the entry stream before later
        // entries are created.
        using (var writer = new StreamWriter(reportPackageEntry.Open()))
        {
            writer.Write(ReportPackageJson);
        }

        // The module definition is held in the module's external codes as UTF-8 JSON bytes and is
        // deserialized with camel-case options.
        ModuleJson module = JsonSerializer.Deserialize<ModuleJson>(
            report.Module.ExternalCodes["CsvJson"] as byte[],
            Helpers.Constants.CamelCaseSerializerOptions
        )!;

        // The same mapping type later picks the table CSV mapper, so table mappings and their CSV
        // conversion follow one scheme.
        TableMappingType tableMappingType = _tableMappingTypeResolver.Resolve(report.Module.ModuleCode);
        ITableDdsMapper tableDdsMapper = _tableDdsMapperFactory.CreateObject(tableMappingType);
        IEnumerable<CsvTableMapping> csvTablesMapping = tableDdsMapper.GetCsvTablesMapping(ddsReportMapping.Keys, module);
        // Decimal names must be gathered from the table mappings before the parameters model is
        // built, since the parameters mapper takes them as input.
        IEnumerable<string> jsonDecimals = _usedJsonDecimalsHelper.GetUsedJsonDecimals(csvTablesMapping);
        CsvModel.CsvModel parametersModel = _parametersMapper.Map(report, module.DocumentInfo.Namespaces, jsonDecimals);
        ZipArchiveEntry parametersEntry = zipArchive.CreateEntry(ebaReportStructureHelper.ParametersEntry);
        using (Stream zipStream = parametersEntry.Open())
        {
            _csvWriter.Write(zipStream, parametersModel);
        }

        // ReportMapper throws if a taxonomy entry has no known JSON schema, which aborts the
        // export rather than skipping that entry.
        ReportJson reportJson = _reportMapper.Map(module);
        ZipArchiveEntry reportEntry = zipArchive.CreateEntry(ebaReportStructureHelper.ReportEntry);
        using (Stream zipStream = reportEntry.Open())
        {
            JsonSerializer.Serialize(zipStream, reportJson, Helpers.Constants.CamelCaseSerializerOptions);
        }

        CsvModel.CsvModel filingIndicatorsModel = _filingIndicatorsMapper.Map(report);
        ZipArchiveEntry? filingIndicatorsEntry = zipArchive.CreateEntry(
            ebaReportStructureHelper.FilingIndicatorsEntry
        );
        using (Stream zipStream = filingIndicatorsEntry.Open())
        {
            _csvWriter.Write(zipStream, filingIndicatorsModel);
        }

        // Each table entry is created before mapping, so a failure in mapping or writing leaves an
        // entry that must be removed.
        ICsvTableMapper tableMapper = _tableMapperFactory.CreateObject(tableMappingType);
        foreach (CsvTableMapping csvTableMapping in csvTablesMapping)
        {
            ZipArchiveEntry tableEntry = zipArchive.CreateEntry(
                ebaReportStructureHelper.GetTableEntry(csvTableMapping.CsvFileName)
            );
            try
            {
                CsvModel.CsvModel tableModel = tableMapper.Map(
                    csvTableMapping.Json,
                    ddsReportMapping,
                    report,
                    csvTableMapping.DdsStructures
                );
                using (Stream zipStream = tableEntry.Open())
                {
                    _csvWriter.Write(zipStream, tableModel);
                }
            }
            catch (Exception ex)
            {
                // The warning names the CSV file; deleting the entry keeps partial or empty
                // content out of the package, and the loop goes on with the next table.
                _logger.LogWarning(ex, "Failed to generate {TableFile}.", csvTableMapping.CsvFileName);
                // Erasing table entry with wrong content
                tableEntry.Delete();
            }
        }
    }
}
