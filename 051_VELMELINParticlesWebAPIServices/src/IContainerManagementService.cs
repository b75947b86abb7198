/*
 * Looks up and removes stored reports by numeric id within a package GUID, and lists all report
 * ids of a package; lookups of the storage entity, report or database return nullable results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IContainerManagementService
    {
        Task RemoveReport(long id, string packageGUID);

        Task<IReportStorageEntity?> GetReportStorageEntity(long id, string packageGUID);

        Task<IReport?> GetReport(long id, string packageGUID);

        Task<IEnumerable<long>> GetAllReportIDs(string packageGUID);

        Task<IDatabase?> GetDatabase(long id, string packageGUID);
    }
}
