/*
 * Checks packages against the license, optionally for one specific right, and lists a package's
 * downloaded taxonomies and schema refs. GetTaxonomyDatabaseCollection gives a taxonomy's database
 * collection, which ResolveDatabaseCollectionPath turns into the DatabaseCollectionPaths that the
 * import services take. Nullable results cover a missing license, package, collection or path.
 */
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.Particles.WebAPI.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface ILicensingService
    {
        Task<bool> IsLicenseValid(IPackage package);

        Task<bool> IsLicenseValid(IPackage package, Right right);

        Task<ILicense?> GetLicense();

        Task<IPackage?> GetPackage(string packageGuid);

        Task Update();

        Task<IEnumerable<string>> GetDownloadedTaxonomies(IPackage package);

        Task<IEnumerable<PackageTaxonomyName>> GetDownloadedTaxonomies(string schemaRef);

        Task<IDatabaseCollection?> GetTaxonomyDatabaseCollection(IPackage package, string taxonomyName);

        Task<DatabaseCollectionPaths?> ResolveDatabaseCollectionPath(IDatabaseCollection databaseCollection);

        Task<IEnumerable<string>> GetSchemaRefs(IPackage package, string taxonomy);
    }
}
