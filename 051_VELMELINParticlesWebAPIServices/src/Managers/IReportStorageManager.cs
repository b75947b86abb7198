/*
 * Creates, lists, fetches and deletes report storage entities scoped by package GUID, and updates
 * an entity's instance ID. Create takes the three container paths and an instance ID; the overload
 * with a count creates several entities at once.
 */
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.ReportRepository;
using System.Collections.Generic;

namespace VELMELIN.Particles.WebAPI.Services.Managers
{
    public interface IReportStorageManager
    {
        IReportStorageEntity Create(string dataContainerPath, string mappingContainerPath, string validationContainerPath, int instanceID, string packageGUID);
        IEnumerable<IReportStorageEntity> Create(int count, string dataContainerPath, string mappingContainerPath, string validationContainerPath, int instanceID, string packageGUID);
        IEnumerable<IReportStorageEntity> GetAllEntities(string packageGUID);
        IReportStorageEntity? GetEntity(long id, string packageGUID);
        void DeleteEntity(long id, string packageGUID, bool removeDataContainer);

        void UpdateInstanceID(long id, string packageGUID, int instanceID);
    }
}
