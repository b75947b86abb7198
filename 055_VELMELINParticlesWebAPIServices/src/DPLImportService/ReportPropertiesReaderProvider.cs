/*
 * Returns a new QuickReportPropertiesReader on each call, built on the given module repository and
 * file path.
 */
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers;

namespace VELMELIN.Particles.WebAPI.Services.DplImportService
{
    public class ReportPropertiesReaderProvider : IReportPropertiesReaderProvider
    {
        public IReportPropertiesReader GetReportPropertiesReader(IModuleRepository moduleRepository, string path)
        {
            return new QuickReportPropertiesReader(moduleRepository, path);
        }
    }
}
