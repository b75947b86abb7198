/*
 * Maps a database to its file: the database name joined to the base directory.
 */
using System.IO;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility.Helpers
{
    public sealed class DatabasePathHelper : IDatabasePathHelper
    {
        public string GetDatabasePath(IDatabase database, string baseDirectory) => Path.Combine(baseDirectory, database.Name);
    }
}
