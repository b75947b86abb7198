/*
 * Turns the module's JSON definition into the report JSON document.
 */
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Export;

public interface IReportMapper
{
    ReportJson Map(ModuleJson module);
}
