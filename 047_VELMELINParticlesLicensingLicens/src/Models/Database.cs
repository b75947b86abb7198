/*
 * Immutable record for one database entry: a version number, a name, and an archived flag with an
 * archive name.
 */
using System;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct Database : IDatabase
    {
        public Database(int iD, int version, string name, bool isArchived, string archiveName)
        {
            ID = iD;
            Version = version;
            Name = name;
            IsArchived = isArchived;
            ArchiveName = archiveName;
        }

        #region IDatabase
        public int ID { get; }

        public int Version { get; }

        public string Name { get; }

        public bool IsArchived { get; }

        public string ArchiveName { get; }
        #endregion IDatabase
    }
}
