/*
 * Contract for one application build: its type, version and database collections.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface IApplicationBuild
    {
        ApplicationType ApplicationType { get; }

        string Version { get; }

        IEnumerable<IDatabaseCollection> DatabaseCollections { get; }
    }
}
