/*
 * Writes a report's properties as a two-column table: nine captions in column A, rows 1 to 9, with
 * the matching values in column B on the same rows. Issuer, framework, taxonomy and module come
 * from the report's module code, and the rest come from the report itself.
 */
using VELMELIN.Particles.ReportRepository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public sealed class ReportPropertiesPrinter : IReportPropertiesPrinter
	{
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

			worksheet.Cell(1, 2).SetValue(report.Module.ModuleCode.OwnerCode.BusinessCode);
			worksheet.Cell(2, 2).SetValue(report.Module.ModuleCode.TaxonomyCode.FrameworkCode.BusinessCode);
			worksheet.Cell(3, 2).SetValue(report.Module.ModuleCode.TaxonomyCode.BusinessCode);
			worksheet.Cell(4, 2).SetValue(report.Module.ModuleCode.TaxonomyCode.Version);
			worksheet.Cell(5, 2).SetValue(report.Module.ModuleCode.BusinessCode);
			worksheet.Cell(6, 2).SetValue(report.Date);
			// Only the currency's local name is written here, unlike the prefix:localname form
			// used in the datapoint sheet.
			worksheet.Cell(7, 2).SetValue(report.Currency.ISOCurrencyCode.LocalName);
			worksheet.Cell(8, 2).SetValue(report.Identifier);
			worksheet.Cell(9, 2).SetValue(report.Scheme);
		}
	}
}
