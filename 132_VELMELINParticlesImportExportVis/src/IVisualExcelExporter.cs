/*
 * Declares the entry point that writes a report's DDS data, per table structure, into an Excel
 * stream, and the lookup that returns the Visual Excel template stream for a taxonomy.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;
using VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;
using VELMELIN.Particles.ReportRepository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export;

public interface IVisualExcelExporter
{
    void Export(IReport report, IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsStructures, Stream outputStream);
}

public interface IVisualExcelTemplateResolver
{
    Stream ResolveVisualExcelTemplate(TaxonomyCode taxonomyCode);

    [Obsolete]
    Stream ResolveVisualExcelTemplate(string taxCode, string taxVersion);
}
