/*
 * Imports an Excel input file for one module code into the containers named by
 * DatabaseCollectionPaths, returning a numeric id; it takes no license key.
 */
using System.Threading.Tasks;
using VELMELIN.Particles.WebAPI.Services.Models;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IVisualExcelImportService
    {
        Task<long> AddReport(DatabaseCollectionPaths databaseCollectionPaths, string inputFileName, string packageGUID, string moduleCode);
    }
}
