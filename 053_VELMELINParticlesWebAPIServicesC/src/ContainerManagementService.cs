/*
 * Exposes a package's stored reports asynchronously by pairing the storage index kept by
 * IReportStorageManager with the report data inside each entry's containers. GetDatabase looks up
 * an entry and opens its data, mapping and validation containers through IDatabaseManager.
 * GetReport and RemoveReport then build a per-call Autofac container around that database, resolve
 * an IReportRepository and match the report by the entry's InstanceID. Every public method wraps
 * its work in Task.Run, and the database and container are disposed when each call ends.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService;

#region Usings

using VELMELIN.Particles.WebAPI.Services.Managers;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.DAL.Connector;
using Autofac;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ReportDTOs;

#endregion

public class ContainerManagementService : IContainerManagementService
{
    #region Public methods

    public ContainerManagementService(
        IReportStorageManager reportStorageManager,
        IDatabaseManager databaseManager,
        IReportRepositoryConfiguration reportRepositoryConfiguration)
    {
        _reportStorageManager = reportStorageManager;
        _databaseManager = databaseManager;
        _reportRepositoryConfiguration = reportRepositoryConfiguration;
    }

    #region IContainerManagementService members

    public Task<IEnumerable<long>> GetAllReportIDs(string packageGUID)
    {
        // GetAllEntities yields lazily, so the storage query runs when the caller enumerates the
        // result, not inside the task.
        return Task.Run(() => _reportStorageManager.GetAllEntities(packageGUID).Select(x => x.ID));
    }

    public Task<IReportStorageEntity> GetReportStorageEntity(long id, string packageGUID)
    {
        return Task.Run(() => _reportStorageManager.GetEntity(id, packageGUID));
    }

    public Task<IReport> GetReport(long id, string packageGUID)
    {
        return Task.Run(async () =>
        {
            using IDatabase database = await GetDatabase(id, packageGUID);
            using var container = _reportRepositoryConfiguration.GetContainer(database);
            return GetReport(id, packageGUID, container.Resolve<IReportRepository>());
        });
    }

    public Task RemoveReport(long id, string packageGUID)
    {
        return Task.Run(async () =>
        {
            var removeDataContainer = true;

            using (IDatabase database = await GetDatabase(id, packageGUID))
            using (var container = _reportRepositoryConfiguration.GetContainer(database))
            {
                IReportRepository reportRepository = container.Resolve<IReportRepository>();

                IReport report = GetReport(id, packageGUID, reportRepository);
                if (report != null)
                {
                    reportRepository.DeleteReport(report);
                }

                // Several entries can share one data container file (see the batch Create in
                // ReportStorageManager), so the file is removed only once no report remains in it.
                removeDataContainer = !reportRepository.GetAllReports().Any();
            }

            // The usings have already closed the database and container here, so the data file is
            // no longer held open when DeleteEntity may delete it.
            _reportStorageManager.DeleteEntity(id, packageGUID, removeDataContainer);
        });
    }

    public Task<IDatabase> GetDatabase(long id, string packageGUID)
    {
        return Task.Run(() =>
        {
            IReportStorageEntity entity = _reportStorageManager.GetEntity(id, packageGUID);
            // GetEntity throws ArgumentOutOfRangeException when id and packageGUID match no entry,
            // and the returned task surfaces that exception.
            return _databaseManager.GetDatabase(entity.DataContainerPath, JournalMode.WAL, entity.MappingContainerPath, entity.ValidationContainerPath);
        });
    }

    #endregion

    #endregion

    #region Private methods

    private IReport GetReport(long id, string packageGUID, IReportRepository reportRepository)
    {
        IReportStorageEntity entity = _reportStorageManager.GetEntity(id, packageGUID);
        // Reports are matched by InstanceID alone: the result is null when none matches, and
        // SingleOrDefault throws if more than one report carries it.
        return reportRepository.GetAllReports().SingleOrDefault(x => x.InstanceID == entity.InstanceID);
    }

    #endregion

    #region Private fields

    private readonly IReportStorageManager _reportStorageManager;
    private readonly IDatabaseManager _databaseManager;
    private readonly IReportRepositoryConfiguration _reportRepositoryConfiguration;

    #endregion
}
