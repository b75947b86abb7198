/*
 * Contract for checking on disk whether a whole collection, or a single database, is present under
 * a given base directory.
 */
using System.Runtime.CompilerServices;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public interface IDatabaseCollectionCheckHelper
    {
        bool IsDatabaseCollectionAvailable(IDatabaseCollection databaseCollection, string baseDirectory);

        bool IsDatabaseAvailable(IDatabase container, string baseDirectory);
    }
}
