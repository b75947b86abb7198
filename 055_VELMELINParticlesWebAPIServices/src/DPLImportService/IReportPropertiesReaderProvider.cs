/*
 * Supplies the reader that extracts report properties, such as module and period, from a file
 * path.
 */
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.DatapointList.Import.Readers;

namespace VELMELIN.Particles.WebAPI.Services.DplImportService
{
    public interface IReportPropertiesReaderProvider
    {
        IReportPropertiesReader GetReportPropertiesReader(IModuleRepository moduleRepository, string path);
    }
}
