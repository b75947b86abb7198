/*
 * Imports several input files at once into the given containers with a license key and package
 * GUID, returning numeric ids, and reads an input file's entity as a scheme and identifier pair.
 */
using VELMELIN.Particles.WebAPI.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IXbrlImportService
    {
        Task<IEnumerable<long>> AddReport(DatabaseCollectionPaths databaseCollectionPaths, IEnumerable<string> inputFileNames, string licenseKey, string packageGUID);

        Task<(string scheme, string identifier)> GetEntityIdentifier(string inputFileName);
    }
}
