/*
 * Exports reported DDS tables into a copy of a Visual Excel template. It loads the template for
 * the report's taxonomy, builds the table of contents and reads the mapping sheet. For each
 * reported table, it extracts context, expands the table's sheet per sheet combination when a
 * sheet axis is open, and fills every resulting worksheet. A Properties sheet is then added, and
 * the workbook is saved, reloaded and saved again to the output stream.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Mapping;
using VELMELIN.Particles.ProgressReporting;
using VELMELIN.Particles.ReportRepository;
using ClosedXML.Excel;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS;
using VELMELIN.Particles.ImportExport.ExcelPropertiesUtility.Writer;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export
{
    public class VisualExcelExporter : IVisualExcelExporter
    {
        private readonly ILogger _logger;
        private readonly IVisualExcelTemplateResolver _visualExcelTemplateResolver;
        private readonly ISheetMultiplier _sheetMultiplier;
        private readonly ITableOfContentBuilder _tableOfContentBuilder;
        private readonly IDDSHelper _ddsHelper;
        private readonly IContextExtractor _contextExtractor;
        private readonly IPerSheetExporter _perSheetExporter;
        private readonly IMappingExtractor _mappingExtractor;
        private readonly IReportPropertiesWriter _reportPropertiesWriter;

        public VisualExcelExporter(IVisualExcelTemplateResolver visualExcelTemplateResolver, ISheetMultiplier sheetMultiplier, ITableOfContentBuilder tableOfContentBuilder, IDDSHelper ddsHelper, IContextExtractor contextExtractor, IPerSheetExporter perSheetExporter, IMappingExtractor mappingExtractor, IReportPropertiesWriter propertiesWriter, ILogger<VisualExcelExporter> logger)
        {
            _logger = logger;
            _visualExcelTemplateResolver = visualExcelTemplateResolver;
            _sheetMultiplier = sheetMultiplier;
            _tableOfContentBuilder = tableOfContentBuilder;
            _ddsHelper = ddsHelper;
            _contextExtractor = contextExtractor;
            _perSheetExporter = perSheetExporter;
            _mappingExtractor = mappingExtractor;
            _reportPropertiesWriter = propertiesWriter;
        }

        public void Export(IReport report, IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsStructures, Stream outputStream)
        {
            // The elapsed time is logged at Information level once the export finishes.
            var timer = Stopwatch.StartNew();
            if (_logger.IsEnabled(LogLevel.Information))
                _logger.LogInformation("Visual Excel file export started.");

            _logger.LogProgressIfEnabled(()=> new Progress(Status.Info, "Resolving Excel template."));
            // The template is picked by the taxonomy code of the report's module.
            var taxonomyCode = report.Module.ModuleCode.TaxonomyCode;
            // The template stream and the workbook opened from it are both disposed when this
            // block ends.
            using (var visualExcelTemplateStream = _visualExcelTemplateResolver.ResolveVisualExcelTemplate(taxonomyCode))
            using (var workbook = new XLWorkbook(visualExcelTemplateStream))
            {
                _logger.LogProgressIfEnabled(() => new Progress(Status.Info, "Building table of content."));
                _tableOfContentBuilder.Build(ddsStructures, workbook);

                _logger.LogProgressIfEnabled(() => new Progress(Status.Info, "Creating mapping elements."));
                var mappings = ManageMappings(workbook);

                // Counts tables for progress. It advances only after a reported table has been
                // exported, because skipped tables continue before the increment.
                var currentDDS = 1;
                foreach (var pair in ddsStructures)
                {
                    _logger.LogProgressIfEnabled(() => new CountProgress(currentDDS, ddsStructures.Count, Status.Info, "Exporting DDS tables."));
                    var ddsStructure = pair.Key;
                    var ddsRepository = pair.Value;

                    // Unreported tables are skipped, so their template sheets stay as they were.
                    if (!_ddsHelper.IsReported(ddsRepository))
                        continue;

                    var tableCode = ddsStructure.Table.Code.BusinessCode;

                    // The table's worksheet is named by its business code. Single throws unless
                    // exactly one mapping has that table code.
                    var sheet = workbook.Worksheet(tableCode);
                    var mapping = mappings.Single(m => m.TableCode == tableCode);
                    var ddsContextAndData = _contextExtractor.Extract(ddsStructure, ddsRepository);

                    IReadOnlyDictionary<ContextCombination, IXLWorksheet> sheets;
                    // An open sheet axis yields one worksheet per sheet combination. Otherwise the
                    // single entry is keyed by an empty combination, which equals the empty sheet
                    // key under which the many-orientation extractor files rows without sheet
                    // columns.
                    if (_ddsHelper.ContainsOpenAxis(ddsStructure, Orientation.Sheet))
                        sheets = _sheetMultiplier.Multiply(sheet, ddsContextAndData, mapping);
                    else
                        sheets = new Dictionary<ContextCombination, IXLWorksheet> {{new ContextCombination(), sheet}};

                    foreach (var ddsWorksheet in sheets)
                    {
                        // Each worksheet receives the whole context set plus its own sheet key,
                        // which selects the rows that belong on it.
                        _perSheetExporter.Export(ddsWorksheet.Value, ddsContextAndData, ddsStructure, ddsWorksheet.Key, mapping);
                    }

                    currentDDS++;
                }

                // The Properties sheet is added only after every table has been exported.
                CreatePropertiesWorksheet(workbook, report);

                _logger.LogProgressIfEnabled(() => new Progress(Status.Info, "Saving Excel file."));
                //this is needed because of problem with Excel calculating amount of rows and columns in some cases
                using (var ms = new MemoryStream())
                {
                    workbook.SaveAs(ms);
                    using (var wb = new XLWorkbook(ms))
                        wb.SaveAs(outputStream);
                }
            }

            timer.Stop();
            if (_logger.IsEnabled(LogLevel.Information))
                _logger.LogInformation("Visual Excel file exported in {elapsedTime}.", timer.Elapsed);
        }

        private void CreatePropertiesWorksheet(IXLWorkbook workbook, IReport report)
        {
            _logger.LogProgressIfEnabled(() => new Progress(Status.Info, "Generating report properties worksheet."));
            // Position 1 places the Properties sheet first in the workbook.
            IXLWorksheet propertiesWorksheet = workbook.AddWorksheet("Properties", 1);
            _reportPropertiesWriter.WriteReportPropertiesWorksheet(propertiesWorksheet, report);
        }

        private IEnumerable<ITableExcelMapping> ManageMappings(XLWorkbook workbook)
        {
            // The template must contain a worksheet named MAPPING, from which every table mapping
            // is read.
            var mappingSheet = workbook.Worksheet("MAPPING");
            return _mappingExtractor.Extract(mappingSheet);
        }
    }
}
