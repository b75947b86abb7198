/*
 * Contract for a taxonomy's name and its application builds.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public interface ITaxonomy
    {
        string Name { get; }

        IEnumerable<IApplicationBuild> ApplicationBuilds { get; }
    }
}
