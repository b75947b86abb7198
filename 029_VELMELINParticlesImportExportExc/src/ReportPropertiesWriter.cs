/*
 * Fills an Excel worksheet through ClosedXML with a fixed two-column property sheet: labels in
 * column 1, rows 1 to 9, and the matching report values in column 2 on the same rows.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.Particles.ReportRepository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.ExcelPropertiesUtility.Writer;
public sealed class ReportPropertiesWriter:IReportPropertiesWriter
{
    public void WriteReportPropertiesWorksheet(IXLWorksheet worksheet, IReport report)
    {
        // Each label's row must match its value's row below, so adding a property means adding one
        // row to both blocks at the same index.
        worksheet.Cell(1, 1).SetValue("Issuer");
        worksheet.Cell(2, 1).SetValue("Framework");
        worksheet.Cell(3, 1).SetValue("Taxonomy");
        worksheet.Cell(4, 1).SetValue("Taxonomy version");
        worksheet.Cell(5, 1).SetValue("Module");
        worksheet.Cell(6, 1).SetValue("Period");
        worksheet.Cell(7, 1).SetValue("Currency");
        worksheet.Cell(8, 1).SetValue("Identifier");
        worksheet.Cell(9, 1).SetValue("Identifier schema");

        // Every label is written before any value, so a null link in one of these property chains
        // throws while the labels are already in place.
        worksheet.Cell(1, 2).SetValue(report.Module.ModuleCode.OwnerCode.BusinessCode);
        worksheet.Cell(2, 2).SetValue(report.Module.ModuleCode.TaxonomyCode.FrameworkCode.BusinessCode);
        worksheet.Cell(3, 2).SetValue(report.Module.ModuleCode.TaxonomyCode.BusinessCode);
        worksheet.Cell(4, 2).SetValue(report.Module.ModuleCode.TaxonomyCode.Version);
        worksheet.Cell(5, 2).SetValue(report.Module.ModuleCode.BusinessCode);
        worksheet.Cell(6, 2).SetValue(report.Date);
        worksheet.Cell(7, 2).SetValue(report.Currency.ISOCurrencyCode.LocalName);
        worksheet.Cell(8, 2).SetValue(report.Identifier);
        worksheet.Cell(9, 2).SetValue(report.Scheme);
    }
}

public interface IReportPropertiesWriter
{
    void WriteReportPropertiesWorksheet(IXLWorksheet worksheet, IReport report);

}
