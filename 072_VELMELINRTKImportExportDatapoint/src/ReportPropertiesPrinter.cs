namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    using VELMELIN.RTK.ReportRepository;
    using ClosedXML.Excel;

    public sealed class ReportPropertiesPrinter : IReportPropertiesPrinter
    {
        /// <summary>
        /// Writes labels in column 1 and values in column 2 of rows 1 to 9; each label must stay on
        /// the same row as its value.
        /// </summary>
        public void PrintReportPropertesWorksheet(IXLWorksheet worksheet, IReport report)
        {
            worksheet.Cell(1, 1).SetValue("Issuer");
            worksheet.Cell(2, 1).SetValue("Framework");
            worksheet.Cell(3, 1).SetValue("Taxonomy");
            worksheet.Cell(4, 1).SetValue("Taxonomy version");
            worksheet.Cell(5, 1).SetValue("Module");
            worksheet.Cell(6, 1).SetValue("Period");
            worksheet.Cell(7, 1).SetValue("Currency");
            worksheet.Cell(8, 1).SetValue("Identifier");
            worksheet.Cell(9, 1).SetValue("Identifier schema");

            // The issuer row shows the module code's concept owner, and the module row below shows
            // its concept code.
            worksheet.Cell(1, 2).SetValue(report.Module.Code.ConceptOwner);
            worksheet.Cell(2, 2).SetValue(report.Module.Code.FrameworkCode);
            worksheet.Cell(3, 2).SetValue(report.Module.Code.TaxonomyCode);
            worksheet.Cell(4, 2).SetValue(report.Module.Code.TaxonomyVersion);
            worksheet.Cell(5, 2).SetValue(report.Module.Code.ConceptCode);
            // The period is the report date as stored, with no formatting.
            worksheet.Cell(6, 2).SetValue(report.Date);
            worksheet.Cell(7, 2).SetValue(report.Currency);
            worksheet.Cell(8, 2).SetValue(report.Identifier);
            worksheet.Cell(9, 2).SetValue(report.Scheme);
        }
    }
}
