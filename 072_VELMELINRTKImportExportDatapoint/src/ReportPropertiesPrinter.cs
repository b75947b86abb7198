/*
 * Fills the report properties sheet. Each property gets one row, with its label in the Header
 * column and its value in the Value column, and both cells are positioned by the
 * ExcelConst.ReportProperies row and column constants. The values come from the report and its
 * module code.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    using VELMELIN.RTK.ReportRepository;
    using ClosedXML.Excel;

    public sealed class ReportPropertiesPrinter : IReportPropertiesPrinter
    {
        /// <summary>
        /// Requires report.Module and its Code to be set, since five of the values dereference
        /// them.
        /// </summary>
        public void PrintReportPropertesWorksheet(IXLWorksheet worksheet, IReport report)
        {
            // Labels are written as a block. Order is irrelevant because each cell is addressed by
            // its row constant, but each label must share its row constant with its value below.
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Issuer, ExcelConst.ReportProperies.Columns.Header).SetValue("Issuer");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Framework, ExcelConst.ReportProperies.Columns.Header).SetValue("Framework");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Taxonomy, ExcelConst.ReportProperies.Columns.Header).SetValue("Taxonomy");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.TaxonomyVersion, ExcelConst.ReportProperies.Columns.Header).SetValue("Taxonomy version");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Module, ExcelConst.ReportProperies.Columns.Header).SetValue("Module");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Period, ExcelConst.ReportProperies.Columns.Header).SetValue("Period");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Currency, ExcelConst.ReportProperies.Columns.Header).SetValue("Currency");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Identifier, ExcelConst.ReportProperies.Columns.Header).SetValue("Identifier");
            worksheet.Cell(ExcelConst.ReportProperies.Rows.IdentifierSchema, ExcelConst.ReportProperies.Columns.Header).SetValue("Identifier schema");

            // Issuer, framework, taxonomy, taxonomy version and module all come from the report
            // module's code. The Module row shows its ConceptCode.
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Issuer, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Module.Code.ConceptOwner);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Framework, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Module.Code.FrameworkCode);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Taxonomy, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Module.Code.TaxonomyCode);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.TaxonomyVersion, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Module.Code.TaxonomyVersion);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Module, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Module.Code.ConceptCode);
            // Period, currency, identifier and identifier schema come directly from the report.
            // The Currency row holds the same report.Currency that CurrencyResolver returns for
            // single-currency monetary facts.
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Period, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Date);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Currency, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Currency);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.Identifier, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Identifier);
            worksheet.Cell(ExcelConst.ReportProperies.Rows.IdentifierSchema, ExcelConst.ReportProperies.Columns.Value).SetValue(report.Scheme);
        }
    }
}
