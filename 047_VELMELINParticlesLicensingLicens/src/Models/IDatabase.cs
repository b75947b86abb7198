/*
 * Contract for a database entry's version, name and archive details.
 */
using System;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface IDatabase
    {
        int ID { get; }

        int Version { get; }

        string Name { get; }

        bool IsArchived { get; }

        string ArchiveName { get; }
    }
}
