/*
 * Imports an Excel input file into the containers named by DatabaseCollectionPaths, with a license
 * key and package GUID, returning a numeric id.
 */
using VELMELIN.Particles.WebAPI.Services.Models;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IDplExcelImportService
    {
        Task<long> AddReport(DatabaseCollectionPaths databaseCollectionPaths, string inputFileName, string licenseKey, string packageGUID);
    }
}
