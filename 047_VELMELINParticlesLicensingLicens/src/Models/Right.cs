/*
 * Permissions a package can grant. Members from ImportXbrl onward take implicit values 0 to 20;
 * the final five are aliases sharing those values, so parsing either name gives the same value,
 * and ToString on a shared value may return either name.
 */
namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public enum Right
    {
      ImportXbrl,
      ImportTechnicalExcel,
      ImportVisualExcel,
      ExportXbrl,
      ExportTechnicalExcel,
      ExportCsv,
      ExportVisualExcel,
      ExportXML,
      Saving,
      CreateNewContainer,
      ValidateReport,
      EditReport,
      ImportDPL,
      ExportDPL,
      ImportReport,
      GenerateInstance,
      ExportValidations,
      XbrlCsvImport,
      ExcelImport,
      ExportToPDF,
      XLSXExport_WebService_API,
      // Names 123 checks for rights listed above under another name.
      ReportImport = ImportReport,
      InstanceGeneration = GenerateInstance,
      FullXbrlImport = ImportXbrl,
      ExportToXBRL = ExportXbrl,
      IntegratedCsvExport = ExportCsv
    }
}
