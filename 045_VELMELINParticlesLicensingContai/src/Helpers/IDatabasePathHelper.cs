/*
 * Contract that turns a database and a base directory into a file path.
 */
using System.Runtime.CompilerServices;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public interface IDatabasePathHelper
    {
        string GetDatabasePath(IDatabase database, string baseDirectory);
    }
}
